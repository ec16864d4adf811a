/*
 * Holds values in ScriptableObject assets that call OnValueChage on every assignment.
 * ScriptableValue<T> calls Reset from OnEnable, so each time the asset is enabled it returns to
 * its starting value. NumericVariable runs each assignment through its modifier list in order,
 * then clamps to the min and max bounds. It then stores the result and notifies listeners with the
 * stored value.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;

namespace ELLATRA.Utils
{
    public enum ModifierType { Percentual, Row };

    [Serializable]
    public class Modifier
    {
        [SerializeField] ModifierType m_modifierType;

        [SerializeField] float m_ammount;

        public float ammout => m_ammount;

        public ModifierType ModifierType => m_modifierType;
    }

    [CreateAssetMenu(menuName = "ScriptableVariables/NumericVariable",fileName = "New NumericVariable")]
    public class NumericVariable : ScriptableValue<float>
    {
        [SerializeField] private float m_startingValue = 0.0f;
        [SerializeField] private float m_maxValue = 100.0f;
        [SerializeField] private float m_minValue = 0.0f;

        [SerializeField]private float m_curretValue = 0.0f;

        [SerializeField, Header("Modifiers applied each time you made some change on this value")]
        private List<Modifier> m_modifierList = new List<Modifier>();

        /// <summary>
        /// Modifiers act on the whole assigned value, not on the change. With one Percentual 10
        /// modifier, Value = Value + 0 on 60 stores 66.
        /// </summary>
        public override float Value 
        {
            get { return m_curretValue; }
            set 
            {
                if(m_modifierList != null && m_modifierList.Count > 0)
                {
                    ApplyModifier(ref value);
                }

                if (value >= m_maxValue)
                {
                    m_curretValue = m_maxValue;
                }
                else if (value <= m_minValue)
                {
                    m_curretValue = m_minValue;
                }
                else 
                {
                    m_curretValue = value;
                }
              
                if(OnValueChage != null) OnValueChage(m_curretValue);
            }
        }

        private void ApplyModifier(ref float _value)
        {
            foreach (var item in m_modifierList)
            {
                // Percentual uses the running value, so order matters. 50 with Percentual 10 then
                // Row 5 goes to 55 then 60; in reverse order it goes to 55 then 60.5.
                _value += (item.ModifierType == ModifierType.Row) ? item.ammout : _value * item.ammout / 100.0f;
            }

        }


        public override void Reset()
        {
            // Reset goes through the setter, so modifiers and clamping also apply to the starting
            // value and listeners are notified.
            Value = m_startingValue;
        }
    }

    public abstract class ScriptableValue<T> : ScriptableObject
    {
        public abstract T Value { get; set; }
        public abstract void Reset();

        protected virtual void OnEnable()
        {
            Reset();
        }

        public Action<T> OnValueChage { get; set; }
    }

}
