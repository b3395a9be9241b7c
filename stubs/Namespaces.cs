// Stand-in for the packages whose namespaces src imports and never uses (DOTween, TextMesh Pro, UnityEngine.Audio
// and the others). An empty namespace declaration leaves nothing in the assembly, so each namespace holds one
// internal placeholder type to make its using directive resolve.
namespace ALVALORFrame { internal static class NamespaceStandIn { } }
namespace AnimationOrTween { internal static class NamespaceStandIn { } }
namespace Banzai.CommonUI { internal static class NamespaceStandIn { } }
namespace CustomAnimation { internal static class NamespaceStandIn { } }
namespace DarkTonic.MasterAudio { internal static class NamespaceStandIn { } }
namespace DG.Tweening { internal static class NamespaceStandIn { } }
namespace EasingCore { internal static class NamespaceStandIn { } }
namespace Ext.Math { internal static class NamespaceStandIn { } }
namespace FancyScrollView { internal static class NamespaceStandIn { } }
namespace FastEasingFunctions { internal static class NamespaceStandIn { } }
namespace GameDataEditor { internal static class NamespaceStandIn { } }
namespace NewDialogueSystem { internal static class NamespaceStandIn { } }
namespace RectTransformExt { internal static class NamespaceStandIn { } }
namespace RTS { internal static class NamespaceStandIn { } }
namespace Seat { internal static class NamespaceStandIn { } }
namespace Smooth.Slinky { internal static class NamespaceStandIn { } }
namespace SpriteUISystem { internal static class NamespaceStandIn { } }
namespace TMPro { internal static class NamespaceStandIn { } }
namespace TransformAnimation { internal static class NamespaceStandIn { } }
namespace TransformExt { internal static class NamespaceStandIn { } }
namespace UnityEngine.Audio { internal static class NamespaceStandIn { } }
namespace UnityEngine.UI.Extensions { internal static class NamespaceStandIn { } }
namespace ZALBERO.Tween { internal static class NamespaceStandIn { } }
namespace Zaldalix.UnityAssets.Animation { internal static class NamespaceStandIn { } }
