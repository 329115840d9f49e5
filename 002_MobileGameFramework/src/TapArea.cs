using UnityEngine;

public class TapArea : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
