/*
 * Holds a string ScriptableValue that notifies OnValueChage on every assignment, including the
 * empty string written by Reset when the asset is enabled. The text is not serialized, so it
 * exists only at runtime.
 */
using UnityEngine;

namespace ELLATRA.Utils
{
    [CreateAssetMenu(menuName = "ScriptableVariables/TextVariables", fileName = "New TextVariable")]
    public class TextVariable : ScriptableValue<string>
    {
        private string m_textContent;

        public override string Value 
        {
            get { return m_textContent; }

            set {
                m_textContent = value;
                if (OnValueChage != null) OnValueChage(m_textContent);
            }
        }

        public override void Reset()
        {
            Value = "";
        }
    }
}
