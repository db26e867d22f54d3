/*
 * Base for toolbar buttons. It routes the Button click to the subclass's Clicked and shows the
 * serialized info text in the shared info panel while the pointer hovers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace JalroNex.Game.Building.UI
{
    [RequireComponent(typeof(Button))]
    public abstract class SpecialButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField][TextArea] private string _info;

        private Button _button;

        protected abstract void Clicked();

        private void Awake()
        {
            _button = GetComponent<Button>();
            // Wiring the listener in Awake means a subclass only supplies Clicked; it runs on each
            // click.
            _button.onClick.AddListener(Clicked);
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Passes the button's x position along with the text.
            BlockInfoPanel.Instance.ShowInfo(_info, transform.position.x);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            BlockInfoPanel.Instance.Hide();
        }
    }
}
