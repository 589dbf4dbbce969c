/*
 * A component with no members, added to the plane and handed to UIController.
 */
using UnityEngine;

public class PlaneAnimation : MonoBehaviour
{
}
