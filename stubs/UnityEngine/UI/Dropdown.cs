// Part of the headless stand-in for the Unity engine: Dropdown, a choice of one option out of a list.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        List<OptionData> optionList = new List<OptionData>();
        int selected;

        /// <summary>Raised with the new index each time a value is set.</summary>
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return optionList; } set { optionList = value; } }

        /// <summary>
        /// Index of the chosen option. As in the engine, setting the same index or setting any index
        /// while there are no options does nothing; otherwise the index is clamped to the options and
        /// onValueChanged is raised.
        /// </summary>
        public int value
        {
            get { return selected; }
            set
            {
                if (value == selected || optionList.Count == 0) return;
                selected = Mathf.Clamp(value, 0, optionList.Count - 1);
                onValueChanged.Invoke(selected);
            }
        }

        public void ClearOptions()
        {
            optionList.Clear();
            selected = 0;
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) optionList.Add(new OptionData(s));
        }
    }
}
