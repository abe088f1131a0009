namespace UnityEngine { } namespace UnityEngine.UI { } namespace UnityEngine.EventSystems { } namespace UnityEngine.Events { }
namespace UnityEngine.SceneManagement { } namespace UnityEngine.Audio { }
namespace DG.Tweening { } namespace DG.Tweening.Core { } namespace DG.Tweening.Plugins.Options { }
namespace SmartLocalization { }
