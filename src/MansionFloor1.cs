/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class MansionFloor1 : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {

    }
}
