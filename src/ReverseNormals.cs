/*
 * Turns the object's mesh inside out once on Start, so its faces show from the inside, by negating
 * each normal and reversing the triangle winding in every submesh.
 */
using UnityEngine;


[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour
{

    void Start()
    {
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter != null)
        {
            // MeshFilter.mesh gives this object its own mesh instance, so the shared mesh asset
            // stays unchanged.
            Mesh mesh = filter.mesh;

            // normals
            Vector3[] tempMeshnormals = mesh.normals;
            for (int i = 0; i < tempMeshnormals.Length; i++)
                tempMeshnormals[i] = -tempMeshnormals[i];
            mesh.normals = tempMeshnormals;

            // triangles (to invert the front face)
            for (var m = 0; m < mesh.subMeshCount; m++)
            {
                int[] triangles = mesh.GetTriangles(m);
                for (int i = 0; i < triangles.Length; i += 3)
                {
                    // Swapping the first two indices turns (a, b, c) into (b, a, c), which
                    // reverses the winding.
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, m);
            }

        }
    }

}
