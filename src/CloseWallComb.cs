/*
 * Merges the child meshes into one MeshCollider on this object 0.1 seconds after Start, destroys
 * the children and then deactivates the object.
 */
using UnityEngine;

public class CloseWallComb : MonoBehaviour
{
    private void Start()
    {
        Invoke("MeshCom", 0.1f);
    }

    private void MeshCom()
    {
        // Children are activated first, since GetComponentsInChildren skips inactive objects by
        // default.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        CollCombineFun();

        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        this.gameObject.SetActive(false);
    }




    public void CollCombineFun()
    {
        MeshFilter[] meshFilters = transform.GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        // Each child mesh is moved into this object's local space by multiplying this object's
        // world-to-local matrix by the child's local-to-world matrix.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;

        for (int i = 0; i < meshFilters.Length; i++)
        {
            if (meshFilters[i] != null)
            {
                MeshFilter meshFilter = meshFilters[i];
                if (meshFilters[i].GetComponent<MeshRenderer>() != null)
                {
                    combine[i].mesh = meshFilter.sharedMesh;
                    combine[i].transform = myTransform * meshFilter.transform.localToWorldMatrix;
                }
            }
        }

        Mesh newMesh = new Mesh();
        newMesh.name = "CollCombined";
        // Submesh merging is off, so each source mesh keeps its own submesh in the collider mesh.
        newMesh.CombineMeshes(combine, false);

        if (transform.GetComponent<MeshCollider>() == null)
        {
            this.gameObject.AddComponent<MeshCollider>().sharedMesh = newMesh;
        }
        else
        {
            transform.GetComponent<MeshCollider>().sharedMesh = newMesh;
        }
    }

}
