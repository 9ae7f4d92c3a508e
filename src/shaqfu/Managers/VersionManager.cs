/*
 * Lazily created singleton that holds the current DLC type and three flags that callers set
 * directly. ChangeDlcType stores the new type first, so handlers already see it, and then calls
 * the listeners. SaveBakerBuild writes its value into the game settings.
 */
namespace com.lordazo.shaqfu.Managers
{
    using com.lordazo.DRAROLOR.Core;
    using com.lordazo.shaqfu.Core;
    using System;

    public class VersionManager
    {
        private static VersionManager _instance;
        public Action OnChangeDlc;

        public VersionManager()
        {
        }

        public static VersionManager Instance
        {
            get
            {
                return (_instance ?? (_instance = new VersionManager()));
            }
        }

        public bool IsBakerHud { get; set; }

        public bool IsBakerWeapons { get; set; }

        public bool IsHellEffect { get; set; }

        public int DlcType { get; protected set; }

        public void Init()
        {
        }

        public void ChangeDlcType(int dlcType, bool dispatchLocalizationEvent)
        {
            this.DlcType = dlcType;
            // The localization language-change callback runs before OnChangeDlc, and only when the
            // caller asks for it and a handler is attached.
            if (dispatchLocalizationEvent && (com.lordazo.shaqfu.Core.Localization.OnChangeLanguage != null))
            {
                com.lordazo.shaqfu.Core.Localization.OnChangeLanguage();
            }
            if (this.OnChangeDlc != null)
            {
                this.OnChangeDlc();
            }
        }

        public void SaveBakerBuild(int bakerBuild)
        {
            // The number is stored as its decimal string under the "bakerBuild" setting, then the
            // pending settings changes are applied.
            Game.Instance.CurrentGameSettings.OnParamChange("bakerBuild", bakerBuild.ToString(), false);
            Game.Instance.CurrentGameSettings.ApplyChanges(true);
        }
    }
}
