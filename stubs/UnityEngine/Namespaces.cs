// Stand-in for the Unity engine: namespaces that the scripts name in using lines but take nothing from.
namespace Unity.Jobs { internal static class Namespace { } }
namespace Unity.Mathematics { internal static class Namespace { } }
namespace Unity.VisualScripting { internal static class Namespace { } }
namespace UnityEngine.AI { internal static class Namespace { } }
namespace UnityEngine.SocialPlatforms { internal static class Namespace { } }
namespace UnityEngine.Serialization { internal static class Namespace { } }
namespace UnityEngine.Experimental.Rendering { internal static class Namespace { } }
namespace UnityEngine.InputSystem.XR { internal static class Namespace { } }
namespace UnityEngine.InputSystem.UI { internal static class Namespace { } }
