/*
 * Scrolls a credits list in an endless loop and leaves the screen when back is pressed. Show
 * builds the list once from the "credits.paramobj" XML resource by instantiating caption, text and
 * spacer prefabs under Container for each section. Each Update then moves Container's vertical
 * anchors from 0 to 1 and its pivot from 1 to 0 over DEFAULT_PLAY_TIME seconds, and wraps around
 * to start again. FromSession selects both the HUD manager and what back does.
 */
using System.Linq;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.UI;
using com.lordazo.DRAROLOR.UI.Controllers.Narrow;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Model;
using com.lordazo.shaqfu.Serialization;
using UnityEngine;
using UnityEngine.UI;
using com.lordazo.DRAROLOR.Core;

namespace com.lordazo.shaqfu.GUI
{
	public class CreditsViewController : BaseViewController
	{
		public RectTransform Container;
		private bool _inited;
	    private float _timePlaying;
        /// <summary>
        /// Length of one scroll pass in seconds. It is read again from the "creditsTime" config on
        /// every Show, and Update divides by it.
        /// </summary>
        private float DEFAULT_PLAY_TIME;
	    private bool _isConstained;

        public bool FromSession { get; set; }

	    public override void Show()
	    {
		    base.Show();
		    Init();
	        // Runs one Update immediately so Container is placed at the start position without
	        // waiting a frame, provided the view is already on top.
	        Update();
	    }

	    protected override UIHudManager GetPreciseHudManager()
	    {
	        if (this.FromSession)
	        {
                return ShaqFuGame.Instance.SessionHud;
	        }
		    return base.GetPreciseHudManager();
	    }

	    public override void Hide()
	    {
		    base.Hide();
	    }

	    public void Update()
	    {
		    if (!IsOnTop || _isConstained)
		    {
			    return;
		    }

		    var anchorMax = Container.anchorMax;
		    var anchorMin = Container.anchorMin;
		    var pivot = Container.pivot;
            // Wraps instead of clamping. For example, with creditsTime 60, a time of 59.9 plus a
            // 0.2 frame gives 60.1, which becomes 0.1, so the next pass starts near its beginning.
            _timePlaying += Time.deltaTime;
	        if (_timePlaying >= DEFAULT_PLAY_TIME)
	        {
	            _timePlaying -= DEFAULT_PLAY_TIME;
	        }
	        var value = _timePlaying/DEFAULT_PLAY_TIME;

		    // At value 0 the anchors sit at the parent's bottom with a top pivot, so the list
		    // starts fully below. At value 1 the anchors sit at the top with a bottom pivot, so it
		    // ends fully above. At 0.5 the list is centred.
		    anchorMax.y = Mathf.Lerp(0, 1, value);
		    anchorMin.y = Mathf.Lerp(0, 1, value);
		    pivot.y = Mathf.Lerp(1, 0, value);

		    Container.anchorMin = anchorMin;
		    Container.anchorMax = anchorMax;
		    Container.pivot = pivot;

		    if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
		    {
			    OnBack();
		    }
	    }

	    public void OnBack()
	    {
	        if (FromSession)
	        {
                // Coming from a session, back switches to "MenuGameMode" and clears FromSession so
                // the next Show uses the default HUD manager.
                Game.Instance.ActivateGameMode("MenuGameMode");
                Hide();
	            FromSession = false;
	        }
	        else
	        {
	            OnClick(2);
	            this.InvokeBackEvent();
	        }
	    }

	    private void Init()
	    {
            DEFAULT_PLAY_TIME = ShaqFuGame.Instance.GetConfigFloat("creditsTime");
            _timePlaying = 0;
	        // The timer resets on every Show, but the section objects are built only once because
	        // they stay parented to Container.
	        if (_inited)
	        {
	            return;
	        }

	        var sections = LoadCreditsDatas();

	        var _SpaceObject = ResourceManager.LoadUnityResource("GUI/Prefabs/Credits/Space", typeof (Transform)) as Transform;
	        var _CaptionBold = ResourceManager.LoadUnityResource("GUI/Prefabs/Credits/BoldCaption", typeof(Text)) as Text;
	        var _TextBold = ResourceManager.LoadUnityResource("GUI/Prefabs/Credits/BoldText", typeof(Text)) as Text;
			var _CaptionNormal = ResourceManager.LoadUnityResource("GUI/Prefabs/Credits/NormalCaption", typeof(Text)) as Text;
			var _TextNormal = ResourceManager.LoadUnityResource("GUI/Prefabs/Credits/NormalText", typeof(Text)) as Text;
			// For each section: a title only if it is non-empty, one text block only if there are
			// members, and always a spacer. Bold chooses between the bold and normal prefabs.
			foreach (var sectionData in sections.sections)
			{
				if (!string.IsNullOrEmpty(sectionData.Title))
				{
					var title = GameObject.Instantiate(sectionData.Bold ? _CaptionBold : _CaptionNormal);
					title.text = Localization.Substitute(sectionData.Title);
					title.transform.SetParent(Container);
					// Reparenting keeps world scale, so local scale is reset to keep the prefab's
					// size under the canvas.
					title.transform.localScale = Vector3.one;
				}
				if (sectionData.Members != null && sectionData.Members.Count() > 0)
				{
					var text = GameObject.Instantiate(sectionData.Bold ? _TextBold : _TextNormal);
					// Members ["A","B"] become one block "A\nB" before localization substitution.
					text.text = Localization.Substitute(string.Join("\n", sectionData.Members));
					text.transform.SetParent(Container);
					text.transform.localScale = Vector3.one;
				}

				var space = GameObject.Instantiate(_SpaceObject);
				space.SetParent(Container);
				space.localScale = Vector3.one;
			}

	        _inited = true;
	    }

	    private SectionsData LoadCreditsDatas()
		{
			var resource = ResourceManager.Instance.LazyLoadResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "credits.paramobj"));
			var paramObjects = resource.DeserializedObject as DRAROLOR.CES.Model.ParamObjectsSL;
			// Returns after the first entry, so only data[0] is used. Returns null when data is
			// empty.
			foreach (var paramObject in paramObjects.data)
			{
				var resultData = new SectionsData();
				DRAROLOR.CES.Model.ParamObjectSL.SetObjectParameters(typeof(SectionsData), resultData, paramObject);
				return resultData;
			}

			return null;
		}
	}
}
