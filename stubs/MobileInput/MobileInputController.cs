// Stand-in for the mobile input asset's MobileInputController: MovementControl requires it on its
// object ([RequireComponent]) and calls none of its members, so it is a plain component here.
using UnityEngine;

public class MobileInputController : MonoBehaviour
{
}
