/*
 * Drives one bullet. On enable it spawns a flight effect parented to itself and a short muzzle
 * flash. While its sphere collider is a trigger, it moves forward each physics step until it has
 * covered moveDis. Trigger contacts are checked in order: live enemies take damage and a status
 * effect, walls and obstacles stop it, turret bullets hurt the player, and player bullets hurt
 * turrets. Each outcome goes through Explode, which spawns the impact effect, before the object is
 * destroyed. Delay-explode bullets instead halt and explode after delayTime.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace SciFiArsenal
{
    public class SciFiProjectileScript : MonoBehaviour
    {
        public GameObject impactParticle;
        public GameObject projectileParticle;
        public GameObject muzzleParticle;
        public GameObject[] trailParticles;
        [HideInInspector]
        public Vector3 impactNormal;
        public int attack = 1;
        public int moveDis = 20;
        public int moveSpeed = 20;
        /// <summary>
        /// Setters for the per-shot flags read by FixedUpdate and OnTriggerEnter.
        /// </summary>
        public bool Crit { get => crit; set => crit = value; }
        public bool IsDelayExp { get => isDelayExp; set => isDelayExp = value; }
        public bool Seckill { get => seckill; set => seckill = value; }
        public bool IsBarbetteBullet { get => isBarbetteBullet; set => isBarbetteBullet = value; }

        private bool hasCollided = false;
        /// <summary>
        /// Seconds a halted delay-explode bullet waits before DelayExp explodes it.
        /// </summary>
        private float delayTime = 1;

        public int skill = 0; //0 None 1 Burns 2 Frozen 3 Poison
        private Vector3 startPos;
        private Vector3 nowPos;

        private bool isBarbetteBullet = false;
        /// <summary>
        /// Object stored from the enemy branch; Explode passes it to a RocketExpScript on the
        /// impact effect.
        /// </summary>
        private GameObject hit;
        private bool isDelayExp = false;
        private bool crit = false;

        private bool seckill = false;

        private WorldTxtDatas wtd;
        /// <summary>
        /// Sets the outline colour, text colour and font size of the critical-hit text once; only
        /// _Contents changes per hit.
        /// </summary>
        private void Awake()
        {
            wtd._OutColor = Color.black;
            wtd._TxtColor = Color.red;
            wtd.Fontsize = 53;
        }
        /// <summary>
        /// Overwrites the inspector defaults; skill uses the 0 to 3 codes above, and any other
        /// value applies no status.
        /// </summary>
        public void InitBullet(int attack, int moveDis, int moveSpeed, int skill, bool isBarbetteBullet = false)
        {
            this.attack = attack;
            this.moveDis = moveDis;
            this.moveSpeed = moveSpeed;
            this.skill = skill;
            IsBarbetteBullet = isBarbetteBullet;
        }

        void OnEnable()
        {
            // The spawned copy replaces the prefab reference and is parented to the bullet so it
            // travels with it.
            projectileParticle = Instantiate(projectileParticle, transform.position, transform.rotation) as GameObject;
            projectileParticle.transform.parent = transform;
            if (muzzleParticle)
            {
                muzzleParticle = Instantiate(muzzleParticle, transform.position, transform.rotation) as GameObject;
                // Turned 180 degrees about X relative to the bullet and removed after 1.5 seconds.
                muzzleParticle.transform.rotation = transform.rotation * Quaternion.Euler(180, 0, 0);
                Destroy(muzzleParticle, 1.5f);
            }
            // FixedUpdate measures range from this point.
            startPos = transform.position;
        }

        //move the projectile
        void FixedUpdate()
        {
            // Only trigger-mode bullets move; a solid collider leaves contact handling to
            // OnCollisionEnter.
            if (!GetComponent<SphereCollider>().isTrigger) return;
            // Inside FixedUpdate deltaTime is the fixed step: at speed 20 and a 0.02 s step the
            // bullet moves 0.4 units per step, so moveDis 20 is reached after about 50 steps.
            transform.Translate(Vector3.forward * Time.deltaTime * (float)moveSpeed);

            // The moveSpeed check stops a halted delay-explode bullet, which stays past its range,
            // from starting DelayExp again on every step.
            if ((startPos - transform.position).magnitude >= moveDis && moveSpeed != 0)
            {
                if (IsDelayExp)
                {
                    moveSpeed = 0;
                    StartCoroutine("DelayExp", (delayTime));
                    return;
                }

                Destroy(gameObject);
            }
        }

        //destroy the projectiel if it collieds with something
        /// <summary>
        /// <para>子弹碰撞</para>
        /// </summary>
        void OnCollisionEnter(Collision hit)
        {
            // hasCollided keeps a second collision from running this block again before the
            // destroy takes effect.
            if (!hasCollided && !GetComponent<SphereCollider>().isTrigger)
            {
                hasCollided = true;
                impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation
                    (Vector3.up, impactNormal)) as GameObject;
                // Objects tagged Destructible are removed outright.
                if (hit.gameObject.tag == "Destructible")
                {
                    Destroy(hit.gameObject);
                }

                // Trails are unparented and given their own lifetime so they fade out instead of
                // vanishing with the bullet.
                foreach (GameObject trail in trailParticles)
                {
                    GameObject curTrail = transform.Find(projectileParticle.name + "/" + trail.name).gameObject;
                    curTrail.transform.parent = null;
                    Destroy(curTrail, 3f);
                }

                Destroy(projectileParticle, 3f);
                Destroy(impactParticle, 5f);
                Destroy(gameObject);

                // Destroy is deferred to the end of the frame, so this still runs; index 0 is
                // skipped.
                ParticleSystem[] trails = GetComponentsInChildren<ParticleSystem>();
                for (int i = 1; i < trails.Length; i++)
                {
                    ParticleSystem trail = trails[i];

                    if (trail.gameObject.name.Contains("Trail"))
                    {
                        trail.transform.SetParent(null);
                        Destroy(trail.gameObject, 2.0f);
                    }
                }
            }
        }

        void OnTriggerEnter(Collider hit)
        {
            if (hit.tag == "Enemy")
            {
                EnemyCon ec = hit.GetComponent<EnemyCon>();
                this.hit = hit.gameObject;
                // Dead bodies are ignored, so the bullet passes through them.
                if (!hit.GetComponent<EnemyCon>().Status(EnemyStatus.DeadBody))
                {
                    Camera.main.transform.DOShakePosition(.05f, .1f);
                    if (seckill)
                    {
                        // An instant-kill shot deals the enemy's full current HP.
                        ec.Hit(ec.HP, transform, AttackType.Gun, Color.red, Color.yellow);
                    }
                    else if (crit)
                    {
                        // Critical hits show the number followed by a size-42 Critical tag, in the
                        // style set in Awake.
                        wtd._Contents = attack.ToString() + "<size=42>Critical</size>";
                        ec.Hit(attack, transform, wtd);
                    }
                    else
                        ec.Hit(attack, transform, AttackType.Gun, Color.white, new Color(0, 0, 1, .5f));

                    // Skill codes map 1 to Burns, 2 to Frozen and 3 to Poison; 0 adds nothing.
                    switch (skill)
                    {
                        case 1:
                            hit.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Burns, 3, 1, 100);
                            break;
                        case 2:
                            hit.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Frozen, 1, 0, 0);
                            break;
                        case 3:
                            hit.GetComponent<EnemyCon>().AddExStatus(ExceptionStatus.Poison, 3, 1, 100);
                            break;
                    }
                    // Sent once for each hit on a live enemy.
                    SendMessageCenter.SendMessage(E_MessageType.BloodSuckingListener);
                    Explode();
                    Destroy(gameObject);
                }
            }
            else if (hit.tag == "Respawn" || hit.tag == "Wall")
            {
                // A normal bullet also spawns a pooled BulletImpact effect; a delay-explode bullet
                // stops at the wall and explodes after delayTime.
                if (!IsDelayExp)
                {
                    ObjectPool.instance.Get("BulletImpact", transform.position, transform.rotation);
                    Explode();
                    Destroy(gameObject);
                }
                else
                {
                    moveSpeed = 0;
                    StartCoroutine(DelayExp(delayTime));
                }

            }
            else if (hit.GetComponent<ObstacleScript>() != null)
            {
                // Only normal bullets damage the obstacle directly; a delay-explode bullet just
                // halts here.
                if (!IsDelayExp)
                {
                    hit.GetComponent<ObstacleScript>().ToBeAttack(attack);
                    Explode();
                    Destroy(gameObject);
                }
                else
                {
                    moveSpeed = 0;
                    StartCoroutine("DelayExp", (delayTime));
                }

            }
            else if (hit.tag == "Player" && IsBarbetteBullet)
            {
                // Reached only by turret bullets: damage goes straight to the GameManager's player
                // HP, the turret label is stored as the source, and skill picks the player status.
                UnitySingleton<GameManager>.Instance.PlayerHp -= attack;
                UnitySingleton<GameManager>.Instance.Enemyhit = "自动炮台";
                switch (skill)
                {
                    case 1:
                        hit.GetComponent<PlayerState>().AddBurn();
                        break;
                    case 2:
                        hit.GetComponent<PlayerState>().AddFrozen();
                        break;
                    case 3:
                        hit.GetComponent<PlayerState>().AddPoisoning();
                        break;
                }
                Explode();
                Destroy(gameObject);
            }
            else if (hit.GetComponent<AutoBarbetteScript>() != null && !IsBarbetteBullet)
            {
                // Player bullets damage turrets; turret bullets skip this branch.
                hit.GetComponent<AutoBarbetteScript>().Hp -= attack;
                Explode();
                Destroy(gameObject);
            }
        }

        public void Explode()
        {
            // The impact's up axis is turned toward impactNormal.
            impactParticle = Instantiate(impactParticle, transform.position, Quaternion.FromToRotation
                      (Vector3.up, impactNormal)) as GameObject;
            // A rocket-style impact receives the bullet's attack and the stored hit object.
            if (impactParticle.GetComponent<RocketExpScript>() != null)
            {
                impactParticle.GetComponent<RocketExpScript>().Attack = attack;
                impactParticle.GetComponent<RocketExpScript>().hit = hit;
            }
            Destroy(impactParticle, 3f);
        }

        IEnumerator DelayExp(float time = 0)
        {
            // Waits time seconds, then explodes and removes the bullet; it is started both by name
            // and by direct call.
            yield return new WaitForSeconds(time);
            Explode();
            Destroy(gameObject);
        }
    }
}
