/*
 * Holds a model's render settings and swaps its renderers' materials for visual states. OnEnable
 * gives every renderer one randomly chosen material. WhiteMaterial flashes all renderers white for
 * t seconds, saving their materials per renderer index in Change_Mat so ReMaterial can restore
 * them. BlackMaterial paints everything Black, a state that both the flash and the restore leave
 * alone. ModleStroke adds or removes the Stroke outline material, and ReAllMat builds the uniform
 * arrays used for these swaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModelDatas : MonoBehaviour {
    public float Mass = 1;
    public Transform HPsliderPoint;                                           //血条位置
    public Material White;
    public Material Black;
    public Material Stroke;                                                   //反向外框
    public Material[] materials;
    public SkinnedMeshRenderer[] meshRenderers;
    Dictionary<int, Material[]> Change_Mat = new Dictionary<int, Material[]>();             //本身自带的状态栏

    private void OnEnable()
    {
        if (materials.Length != 0)
        {
            // The upper bound is exclusive, so with 3 materials ma is 0, 1 or 2, and the same pick
            // goes to every renderer.
            int ma=Random.Range(0,materials.Length);
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material = materials[ma];
            }
        }
    }


    /// <summary>
    /// 顶白
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public IEnumerator WhiteMaterial(float t = 0.1f) {
        // Only the first renderer is checked: if it is already white or black, nothing is saved or
        // swapped, so an overlapping flash cannot store white materials as the ones to restore.
        if (meshRenderers[0].sharedMaterial != Black && meshRenderers[0].sharedMaterial != White) {
            for (int i = 0; i < meshRenderers.Length; i++) {
                if (White == null) {
                    Debug.Log(gameObject.name + "白色材质为空");
                    yield break;
                }
                // Entries are keyed by renderer index and overwritten on each flash, so ReMaterial
                // restores the most recent state.
                if (!Change_Mat.ContainsKey(i)) {
                    Change_Mat.Add(i, meshRenderers[i].sharedMaterials);
                } else {
                    Change_Mat[i] = meshRenderers[i].sharedMaterials;
                }
                meshRenderers[i].sharedMaterials = ReAllMat(meshRenderers[i].sharedMaterials.Length, White);
            }
            yield return new WaitForSeconds(t);
            ReMaterial();
        } else {
            yield return new WaitForSeconds(0);
        }
    }

    public void BlackMaterial() {
        if (Black != null) {
            for (int i = 0; i < meshRenderers.Length; i++) {
                meshRenderers[i].sharedMaterials = ReAllMat(meshRenderers[i].sharedMaterials.Length, Black);
            }
        }
    }

    public void ReMaterial() {
        for (int i = 0; i < meshRenderers.Length; i++) {
            // Needs a Change_Mat entry for each index, which WhiteMaterial fills; a renderer
            // turned black in the meantime stays black.
            if (meshRenderers[i].sharedMaterial != Black) {
                meshRenderers[i].sharedMaterials = Change_Mat[i];
            }
        }
    }

    /// <summary>
    /// 描边开关
    /// </summary>
    /// <param name="of"></param>
    public void ModleStroke(bool of) {
        if (of) {
            for (int i = 0; i < meshRenderers.Length; i++) {
                // Stroke goes into the extra last slot; if it is already present the current array
                // is kept, so [A, Stroke] stays as is while [A, B] becomes [A, B, Stroke].
                Material[] strokeMats = new Material[meshRenderers[i].sharedMaterials.Length + 1];
                for (int h = 0; h < strokeMats.Length; h++) {
                    if (h == strokeMats.Length - 1) {
                        strokeMats[h] = Stroke;
                    } else {
                        if (meshRenderers[i].sharedMaterials[h] == Stroke) {
                            strokeMats = meshRenderers[i].sharedMaterials;
                            break;
                        }
                        strokeMats[h] = meshRenderers[i].sharedMaterials[h];
                    }
                }
                meshRenderers[i].sharedMaterials = strokeMats;
            }
        } else {
            for (int i = 0; i < meshRenderers.Length; i++) {
                // Removes every Stroke entry, however many were added.
                meshRenderers[i].sharedMaterials = System.Array.FindAll(meshRenderers[i].sharedMaterials, m => m != Stroke);
            }
        }
    }
   
    public Material[] ReAllMat(int len, Material m)
    {
        Material[] als=new Material[len];
        for (int i = 0; i < len; i++)
        {
            als[i]=m;
        }
        return als;
    }
}
