/*
 * Caches the scene's main joystick object on Awake and, each time it is enabled, subscribes
 * ClickDown to this object's pointer-down event (each disable takes it off again), where it reads
 * the pressed object's position.
 */
using UnityEngine;

public class MoveJoyStick : MonoBehaviour
{
    private GameObject joystick;
    private void Awake()
    {
        joystick = GameObject.Find("EasyTouchControlsCanvas/MainJoystick");
    }
    private void OnEnable()
    {
        UguiEventListener.Get(gameObject).onDown += ClickDown;
    }
    private void OnDisable()
    {
        UguiEventListener.Get(gameObject).onDown -= ClickDown;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void ClickDown(GameObject obj)
    {
        Vector3 vector3 = obj.transform.position;
    }


}
