using UnityEngine;

/// <summary>
/// Has no logic, only Unity's empty Start and Update hooks.
/// </summary>
public class UnityAnalyticsManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
