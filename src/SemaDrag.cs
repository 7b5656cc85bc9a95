using UnityEngine;

/// <summary>
/// Moves Sema sideways during turbo: while canDrag is set and the pointer is held, Sema's x follows
/// the pointer's. SemaRunController sets canDrag when a turbo starts and clears it when it ends.
/// </summary>
public class SemaDrag : MonoBehaviour {

    public bool canDrag;

    void Update() {
        if(canDrag && Input.GetMouseButton(0)){
            transform.position = new Vector3(Input.mousePosition.x, transform.position.y, transform.position.z);
        }
    }
}
