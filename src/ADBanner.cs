/*
 * Empty MonoBehaviour; attaching it adds no behaviour to its object.
 */
using UnityEngine;

public class ADBanner : MonoBehaviour
{

}
