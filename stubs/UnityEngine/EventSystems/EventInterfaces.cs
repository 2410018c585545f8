// Stand-in for Unity's EventSystems event data and handler interfaces (Unity's EventSystems module is not
// available here), written from the game's calls: the EventSystem stand-in sends these to the selected object.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ICancelHandler : IEventSystemHandler
    {
        void OnCancel(BaseEventData eventData);
    }
}
