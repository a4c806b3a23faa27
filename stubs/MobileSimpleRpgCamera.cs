// Stand-in for the orbit camera plug-in: a plain component holding its target.
using System.Collections.Generic;
using UnityEngine;

public class MobileSimpleRpgCamera : MonoBehaviour
{
    public Transform target;
    public List<Transform> objectsToRotate;
}
