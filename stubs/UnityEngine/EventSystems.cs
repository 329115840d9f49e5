// Stand-in for UnityEngine.EventSystems: the pointer interfaces that scripts implement; the host's
// event system calls them.
namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}
