/*
 * Drives a three-tab browsing screen whose tabs 0, 1 and 2 show the Enemies, Movies and Special
 * lists from ShaqFuGame.Instance.BestiaryDatas. OpenTab rebuilds pooled section and item buttons
 * for the chosen list and gives each button a select handler. That handler fills in the name,
 * picture and description, sets up the play button and scrolls the content so the selected button
 * stays in view. Update handles back, submit, tab cycling and the mouse wheel, which it turns into
 * a move on the last selected button. PlayMovieEvent carries the movie's Description string and is
 * throttled by a short timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.shaqfu.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
  public class BestiaryViewController : BaseViewController
  {
    public List<BestiarySection> Sections;
    public ScrollRect ScrollRect;
    public Text Name;
    public RawImage[] Pictures;
    public Text Description;
    public ButtonPlus PlayButton;
    public ButtonPlus[] Tabs;

    public event EventHandler<StrEventArg> PlayMovieEvent;

    private int _currentTabIndex;
    /// <summary>
    /// Set only by a button's select handler; ShowWithoutAnim reselects it and Update sends wheel
    /// moves to it.
    /// </summary>
    private BestiaryButton _bestiaryButton;
    /// <summary>
    /// Seconds during which play clicks are ignored; set to 0.1 on each raise and counted down in
    /// Update.
    /// </summary>
    private float _antiHardlockTimer;

    public override void Show()
    {
      base.Show();
      OpenTab(0);
    }

    public void ShowWithoutAnim()
    {
      var selected = _bestiaryButton.gameObject;
      gameObject.SetActive(true);
      // Advances the Animator by 100 seconds in one step, so its current animation finishes at
      // once.
      GetComponent<Animator>().Update(100);
      // OpenTab selects the first button, and its handler may scroll the list; restoring the saved
      // position keeps the list where it was.
      var pos = ScrollRect.verticalNormalizedPosition;
      OpenTab(1);
      ScrollRect.verticalNormalizedPosition = pos;
      // Also stops the Reset coroutine that OpenTab just started, which would otherwise push the
      // list back to the top.
      StopAllCoroutines();
      if (null != selected)
      {
        // EventSystem ignores a call that selects the object already selected, so clearing first
        // makes the select handler run again for this button.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(selected);
      }
      TryPushViewController();
    }

    private IEnumerator Reset()
    {
      // For four frames, sets the top position before and after each end-of-frame wait and zeroes
      // velocity, so the list ends at the top and at rest.
      for (var i = 0; i < 4; ++i)
      {
        ScrollRect.verticalNormalizedPosition = 1;
        yield return new WaitForEndOfFrame();
        ScrollRect.verticalNormalizedPosition = 1;
        ScrollRect.velocity = Vector2.zero;
      }
    }

    public void Update()
    {
      // Can go slightly below zero; any value of zero or less counts as expired.
      if (_antiHardlockTimer > 0)
        _antiHardlockTimer -= Time.deltaTime;

      if (!IsOnTop)
        return;

      if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
        OnBack();

      // Submit plays only on the movie tab, and only when the play button's grandparent is active,
      // which the select handler allows just for opened movies.
      if (Input.GetButtonDown("Submit") && _currentTabIndex == 1 && PlayButton.transform.parent.parent.gameObject.activeSelf)
        PlayButton.onClick.Invoke();

      // Steps back and wraps, so tab 0 goes to 2.
      if (InputManager.Instance.GetGamepadButtonDown("LB Button") || (Input.GetKeyDown(KeyCode.Tab) && (Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift))))
        OpenTab(_currentTabIndex > 0 ? _currentTabIndex - 1 : 2);
      // Steps forward and wraps, so tab 2 goes to 0.
      if (InputManager.Instance.GetGamepadButtonDown("RB Button") || (Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.RightShift) && !Input.GetKey(KeyCode.LeftShift)))
        OpenTab(_currentTabIndex < 2 ? _currentTabIndex + 1 : 0);

      // Negated so that wheel up (positive y) becomes a negative value and maps to an Up move.
      var scroll = -Input.mouseScrollDelta.y;
      if (scroll == 0f)
        return;
      if (null == _bestiaryButton)
        return;
      var pointer = new UnityEngine.EventSystems.AxisEventData(UnityEngine.EventSystems.EventSystem.current);
      if (scroll < 0f)
        pointer.moveDir = UnityEngine.EventSystems.MoveDirection.Up;
      else
        pointer.moveDir = UnityEngine.EventSystems.MoveDirection.Down;
      _bestiaryButton.OnMove(pointer);
    }

    public void OnBack()
    {
      OnClick(2);
      // InvokeBackEvent is passed as the callback to _Hide rather than called here.
      StartCoroutine(_Hide(() => InvokeBackEvent()));
    }

    public void OpenTab(int tab)
    {
      _currentTabIndex = tab;

      // The current tab is made non-interactable on both its ButtonPlus and its MultiSelectable,
      // so it cannot be picked again.
      for (var i = 0; i < 3; ++i)
      {
        Tabs[i].interactable = !(i == tab);
        Tabs[i].GetComponent<MultiSelectable>().interactable = !(i == tab);
      }

      List<BestiaryData> packs = null;
      switch (tab)
      {
        case 0: packs = ShaqFuGame.Instance.BestiaryDatas.Enemies; Description.gameObject.SetActive(true); break;
        case 1: packs = ShaqFuGame.Instance.BestiaryDatas.Movies; Description.gameObject.SetActive(false); break;
        case 2: packs = ShaqFuGame.Instance.BestiaryDatas.Special; Description.gameObject.SetActive(true); break;
      }

      for (var i = 0; i < Pictures.Length; ++i)
        Pictures[i].gameObject.SetActive(i == tab);
      // Grows the section pool by cloning Sections[0], so the list needs at least one section. It
      // never shrinks; extra sections are hidden below.
      while (Sections.Count < packs.Count)
      {
        var newSection = Instantiate(Sections[0]);
        Sections.Add(newSection);
        newSection.transform.parent = Sections[0].transform.parent;
        newSection.transform.localScale = Vector3.one;
        newSection.transform.SetSiblingIndex(Sections.Count);
      }
      for (var p = 0; p < Sections.Count; ++p)
      {
        var pack = Sections[p];
        pack.gameObject.SetActive(p < packs.Count);
        if (p >= packs.Count) continue;

        var data = packs[p];
        pack.Name.text = Localization.Substitute(data.name);
        // Pools item buttons in the same way, cloning each section's first item.
        while (pack.Items.Count < data.Sections.Count)
        {
          var newItem = Instantiate(pack.Items[0]);
          pack.Items.Add(newItem);
          newItem.transform.parent = pack.Items[0].transform.parent;
          newItem.transform.localScale = Vector3.one;
          newItem.transform.SetSiblingIndex(pack.Items.Count-1);
        }
        // Every pooled button is hidden first and shown again only if it has a data entry.
        for (var b = 0; b < pack.Items.Count; ++b)
        {
          var button = pack.Items[b];
          button.showThinOutline = tab != 1;
          button.gameObject.SetActive(false);
          if (b >= data.Sections.Count)
            continue;
          button.gameObject.SetActive(true);
          var bestiaryCharacter = data.Sections[b];

          // Enemies are open with no UnlockName or once unlocked, movies once played (keyed by
          // Description), and special entries always.
          switch (tab)
          {
            case 0:
              button.opened = string.IsNullOrEmpty(bestiaryCharacter.UnlockName) || ShaqFuGame.Instance.Profile.WasCharacterUnlocked(bestiaryCharacter.UnlockName);
              break;
            case 1:
              button.opened = ShaqFuGame.Instance.Profile.WasMoviePlayed(bestiaryCharacter.Description);
              break;
            default:
              button.opened = true;
              break;
          }

          button.Icon.texture = ResourceManager.LoadUnityResource("GUI/Textures/" + bestiaryCharacter.Icon, typeof(Texture)) as Texture;
          button.Icon.SetNativeSize();

          // Pooled buttons keep handlers from earlier OpenTab calls; without this, one selection
          // would also run stale handlers from other tabs.
          button.onSelect.RemoveAllListeners();
          button.onSelect.AddListener(() =>
          {
            _bestiaryButton = button;
            // A locked entry shows the localized locked name, the lock picture and an empty
            // description.
            Name.text = _bestiaryButton.opened ? Localization.Substitute(bestiaryCharacter.Name) : Localization.Substitute("{LOCKED_UNIT_NAME}");
            Name.gameObject.SetActive(true);
            Pictures[tab].texture = ResourceManager.LoadUnityResource("GUI/Textures/" + (_bestiaryButton.opened ? bestiaryCharacter.Picture : "Bestiary\\lock"), typeof(Texture)) as Texture;
            Pictures[tab].SetNativeSize();
            Description.text = _bestiaryButton.opened ? Localization.Substitute(bestiaryCharacter.Description) : string.Empty;
            PlayButton.transform.parent.parent.gameObject.SetActive(_bestiaryButton.opened && tab == 1);
            PlayButton.onClick.RemoveAllListeners();
            PlayButton.onClick.AddListener(() =>
            {
              // Clicks are ignored while the timer runs or the view is hiding; then 0.1 s is set,
              // so fast repeated submits raise the event once.
              var ev = PlayMovieEvent;
              if (null != ev)
              {
                if (_antiHardlockTimer > 0 || IsHiding)
                  return;
                _antiHardlockTimer = 0.1f;
                ev(this, new StrEventArg(bestiaryCharacter.Description));
              }
            });
            // Maps the button's world corners into viewport space; the checks below treat y 0 as
            // the viewport top and minus its height as the bottom.
            var corners = new Vector3[4];
            var rect = button.GetComponent<RectTransform>();
            rect.GetWorldCorners(corners);
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            var mat = this.ScrollRect.viewport.worldToLocalMatrix;
            rect.GetWorldCorners(corners);
            for (var j = 0; j < 4; ++j)
            {
              var vec = mat.MultiplyPoint3x4(corners[j]);
              min = Vector3.Min(vec, min);
              max = Vector3.Max(vec, max);
            }
            var bounds = new Bounds(min, Vector3.zero);
            bounds.Encapsulate(max);
            // Example: with viewport height 400 and min.y -430, -446 < -400, so the content moves
            // up 46 and the bottom edge ends 16 above the viewport. Otherwise a top edge plus 68
            // above 0 moves the content down by that amount.
            if (bounds.min.y-16f < -ScrollRect.viewport.rect.size.y)
            {
              var content = this.ScrollRect.content;
              content.anchoredPosition = content.anchoredPosition - ((bounds.min.y-16f) + this.ScrollRect.viewport.rect.size.y) * Vector2.up;
            }
            else if (bounds.max.y + 68f > 0)
              ScrollRect.content.anchoredPosition -= (bounds.max.y+68f) * Vector2.up;
          });
          button.interactable = true;
          // Only the first button of the first section is selected; clearing first makes its
          // handler run even if it was already selected.
          if (p+b == 0)
          {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(button.gameObject);
          }
        }
      }

      StartCoroutine(Reset());
    }
  }
}
