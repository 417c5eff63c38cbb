/*
 * Before each camera draw, rotates a particle renderer's mesh so it faces straight down, aligned
 * to that camera's up axis, whatever this object's rotation.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class BoatWakeParticleBillboard : MonoBehaviour {
    private Mesh mesh;
    private Vector3[] vertices;
    private Vector3[] rvertices;

    void Awake() {
        // Works on a copy so rewriting vertices leaves the shared mesh untouched.
        mesh = Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
        GetComponent<ParticleSystemRenderer>().mesh = mesh;

        // Save mesh data.
        vertices = new Vector3[mesh.vertices.Length];
        // Originals are kept so each frame rotates from the unrotated shape instead of
        // compounding.
        for (int i = 0; i < vertices.Length; i++) {
            vertices[i] = mesh.vertices[i];
        }

        rvertices = new Vector3[vertices.Length];
    }

    void OnWillRenderObject() {
        if (null == mesh || null == Camera.current) {
            return;
        }

        Quaternion bulletMatrix = Quaternion.LookRotation(new Vector3(0, -1, 0), Camera.current.transform.up);
        // Applied second, this cancels the object's own rotation.
        Quaternion constantRotationMatrix = Quaternion.Inverse(transform.rotation);

        for (int i = 0; i < rvertices.Length; i++) {
            rvertices[i] = bulletMatrix * vertices[i];
            rvertices[i] = constantRotationMatrix * rvertices[i];
        }

        // Update data.
        mesh.vertices = rvertices;
    }
}
