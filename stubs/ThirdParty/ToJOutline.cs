// Stand-in for ToJOutline (a third-party uGUI text-outline effect): nothing is drawn; only enabled is used.
public class ToJOutline : UnityEngine.EventSystems.UIBehaviour
{
}
