/*
 * Empty MonoBehaviour; attaching it adds no behaviour to an object.
 */
using UnityEngine;

public class Cam_animrender_false : MonoBehaviour {
}
