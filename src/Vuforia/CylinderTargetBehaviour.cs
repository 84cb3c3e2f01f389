/*
 * Concrete component with no added members; it inherits all behaviour from its base.
 */
using UnityEngine;

namespace Vuforia
{
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour {
    }
}
