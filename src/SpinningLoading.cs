using DG.Tweening;
using UnityEngine;

public class SpinningLoading : MonoBehaviour
{
    public float timeLoop = 1f;
    // Start is called before the first frame update
    void Start()
    {
        // Adds -359 degrees each loop in local add mode, spinning clockwise forever with timeLoop
        // seconds per turn.
        transform.DOLocalRotate(new Vector3(0, 0, -359), timeLoop, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).
            SetLoops(-1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
