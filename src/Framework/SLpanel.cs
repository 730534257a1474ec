/*
 * A MonoBehaviour exposing a serialized int LoadEvent, with empty Awake and Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Framework
{
public class SLpanel : MonoBehaviour
{
    public UnityEvent<int> LoadEvent;
    void Awake()
    {
      
        
    }

    public void Start()
    {
    }

}
}
