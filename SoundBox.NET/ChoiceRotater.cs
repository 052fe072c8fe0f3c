/*
 * Shows one string from a list in a link label and moves to the next string, wrapping to the
 * first, on each click. ChoiceChanged is raised after every click, and SetChoices must be called
 * before any click.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SoundBox.NET
{
    public partial class ChoiceRotater : UserControl
    {
        public event ChoiceChangedHandler ChoiceChanged;
        private int _selectedIndex;
        private List<string> _choices;

        public ChoiceRotater()
        {
            InitializeComponent();
        }

        public void SetChoices(List<string> list)
        {
            // Starting at the first entry needs a non-empty list, or the indexing below throws.
            _selectedIndex = 0;
            _choices = list;
            linkLabel.Text = _choices[_selectedIndex];
        }

        public string SelectedChoice
        {
            get
            {
                if (_choices == null)
                    return "";
                return _choices[_selectedIndex];
            }
            set
            {
                if (_choices == null)
                    return;
                // The loop does not stop at a match, so with duplicate strings the last match
                // wins.
                for (int i = 0; i < _choices.Count; i++)
                {
                    if (_choices[i] == value)
                        _selectedIndex = i;
                }
                linkLabel.Text = value;
            }
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The modulo wraps the index: with three choices, a click at index 2 gives (2 + 1) % 3
            // = 0.
            _selectedIndex = (_selectedIndex + 1) % _choices.Count;
            linkLabel.Text = _choices[_selectedIndex];
            ChoiceChangedHandler handler = ChoiceChanged;
            if (handler != null)
                handler.Invoke();
        }
    }
}
