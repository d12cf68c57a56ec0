/*
 * Carries one flag telling settings-change handlers whether the ruler length changed.
 */
using System;

namespace SaaS.OfficialWebSite.Ruler
{
    internal sealed class RulerSettingsChangedEventArgs : EventArgs
    {
        public RulerSettingsChangedEventArgs(bool lengthChanged)
        {
            LengthChanged = lengthChanged;
        }

        public bool LengthChanged { get; }
    }
}
