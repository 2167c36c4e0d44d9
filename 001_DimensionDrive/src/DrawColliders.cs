using UnityEngine;

/// <summary>
/// Draws the MeshFilter's shared mesh as a red wireframe plus a 25% alpha fill in the Scene view.
/// </summary>
public class DrawColliders:MonoBehaviour{

    public bool Enable = true;
    void OnDrawGizmos() {

        if (Enable) {

            Gizmos.color = new Color( 1, 0, 0, 1f );

            // Renders a wire mesh over any collider components located on an object. If no collider is present, then the object's own mesh is rendered
            Mesh _mesh = transform.GetComponent<MeshFilter>().sharedMesh;
            // GetComponent above throws if there is no MeshFilter; this check only covers a filter
            // with no mesh.
            if( _mesh != null ) {

                Gizmos.DrawWireMesh( _mesh, transform.position, transform.rotation, transform.localScale );

                // Render the same mesh as a semi-transparent solid over any objects that have a collider attached
                Gizmos.color = new Color (1, 0, 0, 0.25f);
                Gizmos.DrawMesh( _mesh, transform.position, transform.rotation, transform.localScale );
            }
        }
    }
}
