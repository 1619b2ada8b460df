/*
 * Tells mouse pointer events apart from touch pointer events.
 */
namespace Rewired.Integration.UnityUI {
    public enum PointerEventType {
        Mouse = 0,
        Touch = 1
    }
}
