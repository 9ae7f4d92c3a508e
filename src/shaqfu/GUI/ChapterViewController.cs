/*
 * Drives a level-select screen in one of two layouts: when ChapterButtonPrefab is set, SetupOld
 * builds a flat list of chapter buttons and level toggles, and otherwise a sliding carousel of
 * chapter items, each with a vertical column of checkpoints. In the carousel, Show runs Init to
 * build or refresh the items, then SelectChapter positions everything. Keys, gamepad, arrow
 * buttons, scrolling and checkpoint clicks all change _currentChapter or _currentCheckPoint and
 * then call SelectChapter again. Every slide goes through StartMove, which keeps at most one Move
 * coroutine per RectTransform. OnPlay turns the selection into SelectLevelEvent followed by either
 * PlayMovieEvent or SelectChapterEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Model;

namespace com.lordazo.shaqfu.GUI { 
	
	public class ChapterViewController : BaseViewController, IMoveHandler, IScrollHandler {
		
		/// <summary>
		/// OnPlay raises SelectLevelEvent with the carousel index and then SelectChapterEvent with
		/// LevelChapter.Index, not with a position in the checkpoint list.
		/// </summary>
		public event EventHandler<IntEventArg> SelectChapterEvent;
		public event EventHandler<IntEventArg> SelectLevelEvent;
		public event EventHandler<StrEventArg> PlayMovieEvent;
		
		/// <summary>
		/// Used only by the old layout; SetupOld grows this list on demand and reuses its buttons
		/// on later calls.
		/// </summary>
		private List<ChapterButton> chapterButtons;
		
		public ChapterButton ChapterButtonPrefab;
		/// <summary>
		/// Element 0 is the template that Init clones and then hides; element i shows
		/// LevelDatas[i], so level 0 is never visible in the carousel.
		/// </summary>
		public List<ChapterItem> ChapterItems;
		
		public RectTransform Selector;
		
		public ButtonNotSelectable PrevChapterButton;
		public ButtonNotSelectable NextChapterButton;
		public ButtonNotSelectable PrevCheckpointButton;
		public ButtonNotSelectable NextCheckpointButton;
		
		public Switcher DifficultySwitcher;
		
		public AnimationCurve Lerp;
		public Material LockMaterial;
		
		/// <summary>
		/// Index of the chapter just before the visible window; SelectChapter keeps it at 1 or
		/// above.
		/// </summary>
		private int _chapterOffset;
		/// <summary>
		/// -1 until the first selection; SelectChapter clamps any value below 1 to 1.
		/// </summary>
		private int _currentChapter = -1;
		/// <summary>
		/// Selected checkpoint per level, as a position in that level's notDebugchapters; Init
		/// allocates it with one entry per level.
		/// </summary>
		private int[] _currentCheckPoint;
		/// <summary>
		/// Per level, how many checkpoints the expanded column is scrolled up by; SelectChapter
		/// derives it from _currentCheckPoint.
		/// </summary>
		private int[] _currentCheckPointOffset;
		private bool _inited;
		private bool _hiding;
		
		/// <summary>
		/// Maps each tweened transform to its target position and running Move coroutine, so
		/// StartMove can skip a repeated target or replace an old tween.
		/// </summary>
		private Dictionary<RectTransform, KeyValuePair<float, IEnumerator>> _movingTransforms = new Dictionary<RectTransform, KeyValuePair<float, IEnumerator>>();
		
		protected override void OnChangeInputSource(INPUT_SOURCE source) {
			EventSystem.current.SetSelectedGameObject(null);
			base.OnChangeInputSource(source);
		}
		
		public void Show(int levelIndex) {
			base.Show();
			
			if (ChapterButtonPrefab != null) {
				SetupOld(levelIndex);
				return;
			}
			
			Init();
			
			// StopAllCoroutines leaves dictionary entries behind, and a stale entry whose target
			// matches would make StartMove return without moving, so the dictionary is cleared as
			// well.
			StopAllCoroutines();
			_movingTransforms.Clear();
			// The selector jumps off to x 580 at once; SelectChapter then slides it in to the
			// selected chapter over 0.3 s.
			StartMove(Selector, 580, 0);
			_dontPlaySelectSound = true;
			SelectChapter(_currentChapter, true);
			DifficultySwitcher.value = ShaqFuGame.Instance.Profile.Difficulty;
			DifficultySwitcher.values = new string[] {Localization.GetValue("LVL_DIF_E"), Localization.GetValue("LVL_DIF_M"), Localization.GetValue("LVL_DIF_H")};
			_dontPlaySelectSound = false;
			
			// Starts at 1 because item 0 is the hidden template; each item appears 0.1 s after the
			// previous, e.g. item 4 at 0.3 s. The shows run on this view, so a hide stops those
			// still waiting.
			for (int i = 1; i < ChapterItems.Count; ++i) {
				StartCoroutine(_Show(ChapterItems[i].GetComponent<Animator>(), (i-1) * 0.1f));
			}
			OnClick(0);
		}
		
		/// <summary>
		/// Ignored while the hide animation runs, so a second back press cannot start another hide.
		/// </summary>
		public override void Back() {
			if (_hiding)
				return;
			OnClick(2);
			base.Back();
		}
		
		/// <summary>
		/// Only an active view in the carousel layout animates out; otherwise it hides at once and
		/// calls complete immediately. Either way complete runs after base.Hide.
		/// </summary>
		public void Hide(Action complete) {
			_hiding = true;
			
			StopAllCoroutines();
			if (gameObject.activeInHierarchy && ChapterButtonPrefab == null)
				StartCoroutine(_Hide(complete));
			else {
				_hiding = false;
				base.Hide();
				complete();
			}
		}
		
		public override void OnDisable() {
			base.OnDisable();
		}
		
		/// <summary>
		/// Folds the items one by one 0.05 s apart, then waits out the rest of a 0.7 s budget, but
		/// always at least 0.1 s. For example, with 6 items the loop folds 5, leaving 0.7 − 0.25 =
		/// 0.45 s of waiting.
		/// </summary>
		private IEnumerator _Hide(Action complete) {
			PrevChapterButton.gameObject.SetActive(false);
			NextChapterButton.gameObject.SetActive(false);
			PrevCheckpointButton.gameObject.SetActive(false);
			NextCheckpointButton.gameObject.SetActive(false);
			
			StartMove(Selector, 580, 0.3f);
			
			float time = 0.7f;
			for (int i = 1; i < ChapterItems.Count; ++i) {
				Animator chapterItemAnimator = ChapterItems[i].GetComponent<Animator>();
				
				chapterItemAnimator.SetBool("Fold", true);
				chapterItemAnimator.SetBool("Show", false);
				OnClick(4);
				yield return new WaitForSeconds(0.05f);
				
				time -= 0.05f;
			}

			yield return new WaitForSeconds(Mathf.Max(0.1f, time));
			
			base.Hide();
			
			_hiding = false;
			
			// The arrow buttons are turned back on so they are visible the next time the view is
			// shown.
			PrevChapterButton.gameObject.SetActive(true);
			NextChapterButton.gameObject.SetActive(true);
			PrevCheckpointButton.gameObject.SetActive(true);
			NextCheckpointButton.gameObject.SetActive(true);
			
			complete();
		}
		
		/// <summary>
		/// Waits, then plays the item's show animation. Show starts one of these for each visible
		/// item.
		/// </summary>
		private IEnumerator _Show(Animator anim, float time) {
			yield return new WaitForSeconds(time);
			anim.SetBool("Show", true);
			OnClick(3);
		}
		
		/// <summary>
		/// The arrow buttons exist only in the carousel layout. The checkpoint handlers change the
		/// index without bounds checks and rely on SelectChapter setting the buttons' interactable
		/// flags from those bounds.
		/// </summary>
		public override void Awake() {
			base.Awake();
			
			if (ChapterButtonPrefab != null)
				return;
			
			PrevChapterButton.onClick.AddListener(() => { SelectChapter(_currentChapter - 1); });
			NextChapterButton.onClick.AddListener(() => { SelectChapter(_currentChapter + 1); });
			PrevCheckpointButton.onClick.AddListener(() => { _currentCheckPoint[_currentChapter] -= 1; SelectChapter(_currentChapter); });
			NextCheckpointButton.onClick.AddListener(() => { _currentCheckPoint[_currentChapter] += 1; SelectChapter(_currentChapter); });
		}
		
		
		/// <summary>
		/// Clearing _inited makes the next Init reallocate both arrays and set every item up again.
		/// Existing clones are reused because the item lists are already long enough.
		/// </summary>
		[ContextMenu("ResetSelection")]
		public void ResetSelection(global::Events.EventObject eventObject) {
			_inited = false;
			_currentChapter = 0;
			_chapterOffset = 0;
			// Before the first Show, or in the old layout, there is no selection to clear.
			if (_currentCheckPoint == null)
				return;
			for (int i = 0; i < _currentCheckPoint.Length; ++i) {
				_currentCheckPoint[i] = 0;
			}
			for (int i = 0; i < _currentCheckPointOffset.Length; ++i) {
				_currentCheckPointOffset[i] = 0;
			}
		}
		
		public void Update() {
			// Editor-only shortcut for ResetSelection.
			if (Application.isEditor && Input.GetKeyDown(KeyCode.F2)) {
				ResetSelection(null);
			}
			
			if (!IsOnTop)
				return;
			
			if (Input.GetKeyDown(KeyCode.Escape) || InputManager.Instance.GetGamepadButtonDown("B Button"))
				Back();
			
			// Submit starts play only in the carousel layout, because OnPlay reads the carousel's
			// selection arrays.
			if (Input.GetButtonDown("Submit") && ChapterButtonPrefab == null)
				OnPlay();
			
			// LB or Shift+Tab lowers the difficulty, and RB or plain Tab raises it. Both clamp to
			// the switcher's values, which Show fills with three entries.
			if (InputManager.Instance.GetGamepadButtonDown("LB Button") || (Input.GetKeyDown(KeyCode.Tab) && (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))))
				DifficultySwitcher.value = Mathf.Max(DifficultySwitcher.value - 1, 0);
			
			if (InputManager.Instance.GetGamepadButtonDown("RB Button") || (Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)))
				DifficultySwitcher.value = Mathf.Min(DifficultySwitcher.value + 1, DifficultySwitcher.values.Length - 1);
		}
		
		
		/// <summary>
		/// Instantiates just enough chapter buttons for the chosen level and hides the extra ones.
		/// It reuses level toggles and clones the first toggle when there are fewer toggles than
		/// levels. Each toggle caption shows the level name followed by the profile's points.
		/// </summary>
		private void SetupOld(int levelIndex) {
			List<LevelData> levels = ShaqFuGame.Instance.LevelDatas;
			
			LevelData level = levels[levelIndex];
			
			Transform chapterContainer = transform.Find("ChapterContainer");
			chapterButtons = chapterButtons ?? new List<ChapterButton>();
			while (chapterButtons.Count < level.chapters.Count) {
				int index = chapterButtons.Count;
				
				ChapterButton chapterButton = Instantiate(ChapterButtonPrefab);
				chapterButton.transform.SetParent(chapterContainer);
				chapterButton.transform.localScale = Vector3.one;
				
				chapterButton.button.onClick.RemoveAllListeners();
				// index is a copy made inside the loop, so each listener keeps its own value
				// rather than a shared loop counter.
				chapterButton.button.onClick.AddListener(() => { OnSelectChapterClick(index); });
				
				chapterButtons.Add(chapterButton);
			}
			
			
			for (int i = 0; i < chapterButtons.Count; ++i) {
				if (i < level.chapters.Count)
					chapterButtons[i].Setup(ResourceManager.LoadUnityResource("GUI/Textures/Levels/" + level.chapters[i].Picture, typeof(Texture)) as Texture, level.chapters[i].Name, i);
				else
					chapterButtons[i].Hide();
			}
			
			
			Transform levelContainer = transform.Find("LevelContainer");
			for (int i = 0; i < levels.Count; ++i) {
				Transform levelButton = i < levelContainer.childCount ? levelContainer.GetChild(i) : null;
				if (levelButton == null)
				{
					levelButton = Instantiate(levelContainer.GetChild(0));
					levelButton.SetParent(levelContainer);
					levelButton.localScale = Vector3.one;
				}
				
				Toggle toggle = levelButton.GetComponent<Toggle>();
				int index = i;
				toggle.isOn = (i == levelIndex);
				toggle.onValueChanged.RemoveAllListeners();
				toggle.onValueChanged.AddListener((bool value) => { if (value) { OnSelectLevelClick(index); } });
				
				levelContainer.GetChild(i).Find("Caption").GetComponent<Text>().text = string.Format("{0}({1})", levels[i].name, ShaqFuGame.Instance.Profile.GetPoints(i));
			}
		}
		
		
		/// <summary>
		/// The first call allocates the selection arrays and clones items and checkpoints from the
		/// element-0 templates. Later calls only refresh lock materials and snap checkpoints back
		/// onto their slots.
		/// </summary>
		private void Init() {
			List<LevelData> levels = ShaqFuGame.Instance.LevelDatas;
			
			if (_inited) {
				for (int i = 0; i < levels.Count; ++i) {
					LevelData level = levels[i];
					ChapterItem chapterItem = ChapterItems[i];
					
					List<LevelChapter> chapters = level.notDebugchapters;
					
					int checkpoint = _currentCheckPoint[i];
					for (int s = 0; s < chapters.Count; ++s) {
						LevelChapter chapter = chapters[s];
						
						CheckpointItem checkpointItem = chapterItem.CheckpointItems[s];
						
						
						checkpointItem.SetLocked(ShaqFuGame.Instance.Profile.IsChapterUnlocked(i, chapter.Index) ? null : LockMaterial);
						
						
						Vector2 position = checkpointItem.GetComponent<RectTransform>().anchoredPosition;
						// Checkpoint slots sit at y = −116 − 224·k. For example, y −300 gives
						// (−300 + 116) / −224 ≈ 0.82, which rounds to 1 and snaps to −340, so a
						// stopped tween is not left between slots. The x position is reset to 0.
						float offset = (position.y + 116) / -224;
						offset = Mathf.RoundToInt(offset);
						Vector2 target = Vector2.up * (-116 - 224 * offset);
						
						checkpointItem.GetComponent<RectTransform>().anchoredPosition = target;
					}
				}
				
				return;
			}
			
			_currentCheckPoint = new int[levels.Count];
			_currentCheckPointOffset = new int[levels.Count];
			
			for (int i = 0; i < levels.Count; ++i) {
				// Clones the template whenever there are fewer items than levels. Each clone takes
				// the template's sibling index, which moves the template after it.
				if (ChapterItems.Count < i + 1) {
					ChapterItem chapterItem = Instantiate(ChapterItems[0]);
					
					chapterItem.transform.SetParent(ChapterItems[0].transform.parent);
					chapterItem.transform.SetSiblingIndex(ChapterItems[0].transform.GetSiblingIndex());
					chapterItem.transform.localScale = ChapterItems[0].transform.localScale;
					
					ChapterItems.Add(chapterItem);
				}
				
				LevelData level = levels[i];
				ChapterItem item = ChapterItems[i];
				
				item.Caption.text = Localization.Substitute(level.nameUI);
				item.Stage.text = Localization.Substitute("{LVL_STAGE} " + i);
				
				List<LevelChapter> chapters = level.notDebugchapters;

				int checkpoint = _currentCheckPoint[i];
				for (int s = 0; s < chapters.Count; ++s) {
					if (item.CheckpointItems.Count < s + 1) {
						CheckpointItem checkpointItem = Instantiate(item.CheckpointItems[0]);
						
						checkpointItem.transform.SetParent(item.CheckpointItems[0].transform.parent);
						checkpointItem.transform.SetSiblingIndex(item.CheckpointItems[0].transform.GetSiblingIndex());
						checkpointItem.transform.localScale = item.CheckpointItems[0].transform.localScale;
						// A new checkpoint goes straight to its slot: s 2 → −116 − 448 = −564.
						checkpointItem.GetComponent<RectTransform>().anchoredPosition = Vector2.up * (-116 - 224 * s);
						
						item.CheckpointItems.Add(checkpointItem);
					}
					LevelChapter chapter = chapters[s];
					
					CheckpointItem it = item.CheckpointItems[s];
					it.Setup(ResourceManager.LoadUnityResource("GUI/Textures/Levels/" + chapter.Picture, typeof(Texture)) as Texture, Localization.Substitute(chapter.Name), ShaqFuGame.Instance.Profile.IsChapterUnlocked(i, chapter.Index) ? null : LockMaterial);
					it.Deselect();
					
					// Copies of i and s are made so each click handler selects its own chapter and
					// checkpoint.
					int _chapterIndex = i;
					int _checkpointIndex = s;
					it.OnClick = () => { _currentCheckPoint[_chapterIndex] = _checkpointIndex; SelectChapter(_chapterIndex); };
				}
			}
			// The template item is hidden even though it was set up with level 0's data.
			ChapterItems[0].gameObject.SetActive(false);
			
			_inited = true;
		}
		
		/// <summary>
		/// Clamps the selection, scrolls the chapter window, and slides each visible item,
		/// checkpoint and the selector to their places. With show true, items are placed instantly
		/// and reset to hidden for the staggered show.
		/// </summary>
		private void SelectChapter(int index, bool show = false) {
			List<LevelData> levels = ShaqFuGame.Instance.LevelDatas;
			
			int prev = _currentChapter;
			_currentChapter = Mathf.Max(index, 1);
			
			_chapterOffset = Mathf.Max(_chapterOffset, 1);
			
			// Keeps the selected chapter at window slot offset+1 or offset+2. For example, offset
			// 1 with chapter 4 chosen gives offset min(2, levels.Count − 4), so chapter 4 lands in
			// the second slot.
			if (_currentChapter <= _chapterOffset)
				_chapterOffset = Mathf.Max(_currentChapter - 1, 1);
			else if (_currentChapter >= _chapterOffset + 3)
				_chapterOffset = Mathf.Min(_currentChapter - 2, levels.Count - 4);
			
			// The arrows are limited to chapters 1 through levels.Count − 1; index 0 is the
			// template.
			PrevChapterButton.interactable = _currentChapter > 1;
			NextChapterButton.interactable = _currentChapter < levels.Count - 1;
			
			for (int i = 1; i < ChapterItems.Count; ++i) {
				LevelData level = levels[i];
				ChapterItem item = ChapterItems[i];
				List<LevelChapter> chapters = level.notDebugchapters;
				
				item.Points.text = ShaqFuGame.Instance.Profile.GetPoints(i).ToString(CultureInfo.InvariantCulture);
				
				// Each slot is 384 wide: with offset 1, chapter 2 sits at −192, chapter 3 at 192,
				// and chapter 1 off to the left at −576.
				float position = -192 + 384 * (i - _chapterOffset - 1);
				
				Animator anim = item.GetComponent<Animator>();
				
				// Scrolls the expanded column so the selected checkpoint is second from the top
				// when possible. For example, with 5 checkpoints and checkpoint 4 selected, min(3,
				// 2) = 2, so the column scrolls by 2.
				_currentCheckPointOffset[i] = Mathf.Max(Mathf.Min(_currentCheckPoint[i] - 1, chapters.Count - 3), 0);
				// Items whose fold state is unchanged and that are not selected are skipped, so
				// their checkpoints keep moving undisturbed. The selected item is always updated.
				if (anim.GetBool("Fold") != (i != _currentChapter) || i == _currentChapter) {
					anim.SetBool("Fold", (i != _currentChapter));
					
					for (int s = 0; s < item.CheckpointItems.Count; ++s) {
						// The open item scrolls by its offset. Folded items put their selected
						// checkpoint in the top slot.
						if (i == _currentChapter)
							StartMove(item.CheckpointItems[s].GetComponent<RectTransform>(), -116 - 224 * (s - _currentCheckPointOffset[i]), 0.35f, 1);
						else
							StartMove(item.CheckpointItems[s].GetComponent<RectTransform>(), -116 - 224 * (s - _currentCheckPoint[i]), 0.35f, 1);
						
						if (s == _currentCheckPoint[i] && i == _currentChapter)
							item.CheckpointItems[s].Select();
						else
							item.CheckpointItems[s].Deselect();
					}
				}
				
				if (i == _currentChapter) {
					StartMove(Selector, position, 0.3f);
					PrevCheckpointButton.interactable = _currentCheckPoint[i] > 0;
					NextCheckpointButton.interactable = _currentCheckPoint[i] < chapters.Count-1;
				}
				
				// Update(10) pushes the animator 10 s ahead so the hidden state applies at once,
				// before Show starts the staggered show coroutines.
				if (show) {
					anim.SetBool("Show", false);
					anim.Update(10);
					StartMove(item.GetComponent<RectTransform>(), position, 0);
				}
				else {
					StartMove(item.GetComponent<RectTransform>(), position, 0.3f);
				}
			}
			
			// Selecting this object sends move events from the EventSystem to OnMove.
			EventSystem.current.SetSelectedGameObject(gameObject);
			OnSelect();
		}
		
		/// <summary>
		/// Asking for the target already in progress does nothing. A different target stops the old
		/// tween first, so two coroutines never drive the same transform.
		/// </summary>
		private void StartMove(RectTransform rectTransform, float targetPosition, float time, int axis = 0) {
			if (_movingTransforms.ContainsKey(rectTransform)) {
				if (_movingTransforms[rectTransform].Key == targetPosition) {
					return;
				}
				else {
					StopCoroutine(_movingTransforms[rectTransform].Value);
					_movingTransforms.Remove(rectTransform);
				}
			}
			
			IEnumerator move = Move(rectTransform, targetPosition, time, axis);
			_movingTransforms.Add(rectTransform, new KeyValuePair<float, IEnumerator>(targetPosition, move));
			StartCoroutine(move);
		}
		
		/// <summary>
		/// t counts down from 1 by deltaTime/time each frame, and Lerp.Evaluate(t) weighs the start
		/// position against the target. For example, at 0.3 s and 60 fps, t drops about 0.056 per
		/// frame, so the move lasts about 18 frames. A time of 0 skips the loop and snaps to the
		/// target.
		/// </summary>
		private IEnumerator Move(RectTransform rectTransform, float targetPosition, float time, int axis = 0) {
			Vector2 pos = rectTransform.anchoredPosition;
			float currentPosition = pos[axis];
			
			float t = 1;
			while (t > 0 && time > 0) {
				pos = rectTransform.anchoredPosition;
				pos[axis] = Mathf.Lerp(targetPosition, currentPosition, Lerp.Evaluate(t));
				rectTransform.anchoredPosition = pos;
				t -= Time.deltaTime / time;
				yield return null;
			}
			
			// Sets the exact target at the end, because the last loop step can stop short of it.
			pos = rectTransform.anchoredPosition;
			pos[axis] = targetPosition;
			rectTransform.anchoredPosition = pos;
		}
		
		
		/// <summary>
		/// Left and right stay within chapters 1 through Count − 1, and up and down stay within the
		/// selected chapter's checkpoints.
		/// </summary>
		public void OnMove(AxisEventData eventData) {
			if (_hiding)
				return;
			
			switch (eventData.moveDir) {
			case MoveDirection.Left:
				if (_currentChapter > 1)
					SelectChapter(_currentChapter - 1);
				break;
			case MoveDirection.Right:
				if (_currentChapter < ShaqFuGame.Instance.LevelDatas.Count - 1)
					SelectChapter(_currentChapter + 1);
				break;
			case MoveDirection.Up:
				if (_currentCheckPoint[_currentChapter] > 0) {
					_currentCheckPoint[_currentChapter] -= 1;
					SelectChapter(_currentChapter);
				}
				break;
			case MoveDirection.Down:
				List<LevelChapter> chapters = ShaqFuGame.Instance.LevelDatas[_currentChapter].notDebugchapters;
				if (_currentCheckPoint[_currentChapter] < chapters.Count-1) {
					_currentCheckPoint[_currentChapter] += 1;
					SelectChapter(_currentChapter);
				}
				break;
			}
		}
		
		public virtual void OnScroll(PointerEventData data) {
			if (_hiding)
				return;
			
			// A positive scrollDelta.y becomes negative here and selects the previous checkpoint;
			// a negative one selects the next.
			float scroll = -data.scrollDelta.y;
			if (scroll < 0) {
				if (_currentCheckPoint[_currentChapter] > 0) {
					_currentCheckPoint[_currentChapter] -= 1;
					SelectChapter(_currentChapter);
				}
			}
			else if (scroll > 0) {
				List<LevelChapter> chapters = ShaqFuGame.Instance.LevelDatas[_currentChapter].notDebugchapters;
				if (_currentCheckPoint[_currentChapter] < chapters.Count-1) {
					_currentCheckPoint[_currentChapter] += 1;
					SelectChapter(_currentChapter);
				}
			}
		}
		
		public void OnSelectChapterClick(int index) {
			if (_hiding) 
				return;
			InvokeSelectChapterEvent(index);
		}
		
		public void OnSelectLevelClick(int index) {
			if (_hiding)
				return;
			InvokeSelectLevelEvent(index);
		}
		
		/// <summary>
		/// A locked checkpoint only plays click 2 and starts nothing.
		/// </summary>
		public void OnPlay() {
			if (_hiding) 
				return;
			
			List<LevelChapter> chapters = ShaqFuGame.Instance.LevelDatas[_currentChapter].notDebugchapters;
			
			LevelChapter chapter = chapters[_currentCheckPoint[_currentChapter]];
			if (!ShaqFuGame.Instance.Profile.IsChapterUnlocked(_currentChapter, chapter.Index)) {
				OnClick(2);
				return;
			}
			
			OnClick(1);
			
			OnSelectLevelClick(_currentChapter);
			
			// A checkpoint whose Type is "movie" raises PlayMovieEvent instead of
			// SelectChapterEvent.
			if (chapter.Type == "movie")
				InvokePlayMovie(chapter.Movie);
			else
				OnSelectChapterClick(chapter.Index);
		}
		
		public void OnSetDifficulty(int value) {
			if (_hiding) 
				return;
			OnClick(0);
			ShaqFuGame.Instance.Profile.Difficulty = value;
		}
		
		/// <summary>
		/// Difficulty can be changed through the switcher only on PC with keyboard input.
		/// </summary>
		public override void SetupPlatform(PLATFORM platform, INPUT_SOURCE inputSource, bool changeSelected = true) {
			base.SetupPlatform(platform, inputSource, changeSelected);
			
			if (DifficultySwitcher != null)
				DifficultySwitcher.GetComponent<MultiSelectable>().interactable = platform == PLATFORM.PC && inputSource == INPUT_SOURCE.KEYBOARD;
		}
		
		/// <summary>
		/// The delegate is copied first so the null check and the call use the same value.
		/// </summary>
		protected virtual void InvokeSelectChapterEvent(int index) {
			var tempEvent = SelectChapterEvent;
			if (tempEvent != null)
				tempEvent(this, new IntEventArg(index));
		}
		
		protected virtual void InvokeSelectLevelEvent(int index) {
			var tempEvent = SelectLevelEvent;
			if (tempEvent != null)
				tempEvent(this, new IntEventArg(index));
		}
		
		protected virtual void InvokePlayMovie(string movie) {
			var tempEvent = PlayMovieEvent;
			if (tempEvent != null)
				tempEvent(this, new StrEventArg(movie));
		}
	}
}
