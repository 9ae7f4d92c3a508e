/*
 * Keeps every view controller a game mode's HUD registers, plus a stack of the screens currently
 * open. Activate subscribes each registered controller's GameModeChangeEvent and the subclass
 * handlers, then lets the subclass show its screens. Deactivate removes those subscriptions, hides
 * every controller and clears the stack. Push and Pop keep IsOnTop set on the new top screen,
 * which is the screen whose Update reacts to input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.GUI;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.shaqfu.CES.Entities;
using com.lordazo.shaqfu.GUI.Events;
using com.lordazo.shaqfu.Managers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.lordazo.shaqfu.GUI {
	public class UIHudManager : GMHUDManager {
		/// <summary>
		/// Коллекция всех контроллеров вида
		/// </summary>
		protected List<IViewController> viewControllers = new List<IViewController>();

		/// <summary>
		/// Стек контроллеров вида
		/// </summary>
		public Stack<BaseViewController> viewControllersStack = new Stack<BaseViewController>();
		
		public UIHudManager(GameMode pGameMode) : base(pGameMode) {
		}
		
		/// <summary>
		/// Добавляет контроллер со всеми подписками на события
		/// и связавает его с Hud'ом
		/// </summary>
		/// <param name="viewController"></param>
		protected void AddViewController(IViewController viewController) {
			// A duplicate registration is ignored, so each controller's event is subscribed once
			// per activation.
			if(viewControllers.Contains(viewController)) {
				return;
			}
			viewControllers.Add(viewController);
		}
		
		/// <summary>
		/// Pairs with UnsubscribeDefaultEvents. Activate and Deactivate must alternate, or
		/// OnGameModeChangeEvent will run twice per event.
		/// </summary>
		protected void SubscribeDefaultEvents() {
			foreach(var viewController in viewControllers) {
				viewController.GameModeChangeEvent += OnGameModeChangeEvent;
			}
		}
		
		protected void UnsubscribeDefaultEvents() {
			foreach(var viewController in viewControllers) {
				viewController.GameModeChangeEvent -= OnGameModeChangeEvent;
			}
		}
		
		protected virtual void SubscribeEventHandlers() {
		}
		
		protected virtual void UnsubscribeEventHandlers() {
		}
		


		public override void Activate() {
			base.Activate();
			SubscribeDefaultEvents();
			SubscribeEventHandlers();

			ShowCustomViewControllers();
		}
		
		public override void Deactivate() {
			base.Deactivate();
			UnsubscribeDefaultEvents();
			UnsubscribeEventHandlers();
			HideAllViewControllers();
		}

		#region viewControllers management
		
		public T GetViewController<T>() where T : BaseViewController {
			// Only an exact type match is found, so a subclass of T is not returned. The result is
			// null when none is registered.
			return viewControllers.Where(viewController => viewController.GetType() == typeof(T)).Cast<T>().FirstOrDefault();
		}

		/// <summary>
		/// Выводит те окна интерфейса, которые необходимо закрыть при возвращении в этот игровой режим
		/// </summary>
		protected virtual void ShowCustomViewControllers() {
		}

		public void HideAllViewControllers() {
			foreach(var viewController in viewControllers) {
				viewController.Hide();
			}
			
			// Hiding does not pop, so the stack is emptied here.
			viewControllersStack.Clear();
		}

		public void PushViewController(BaseViewController vc) {
			// Pushing the controller already on top adds no second entry, but it still marks that
			// controller IsOnTop.
			if (viewControllersStack.Count == 0 || viewControllersStack.Peek() != vc) {
				if (viewControllersStack.Count != 0)
					viewControllersStack.Peek().IsOnTop = false;
				viewControllersStack.Push(vc);
			}
			vc.IsOnTop = true;
		}

		public void PopViewController(BaseViewController vcToPop, bool showBehind = true) {
			if (viewControllersStack.Count > 0) {
				var vc = viewControllersStack.Peek();
				// Only the current top can be popped; any other request is ignored.
				if (vcToPop != vc) return;

				vc = viewControllersStack.Pop();
				// The screen beneath is shown again unless showBehind is false. Its IsOnTop flag
				// is not changed here.
				if (viewControllersStack.Count > 0 && showBehind) {
					vc = viewControllersStack.Peek();
					vc.Show();
				}
			}
		}

		public BaseViewController TopScreen {
			get {
				if (viewControllersStack.Count > 0)
					return viewControllersStack.Peek();
				else
					return null;
			}
		}
		
		#endregion

		#region Event handlers

		public virtual void ShowNotificationPopup(string caption, string text, System.Action onOk) {}

		public virtual void ShowGamepadPopup() {
		}
		
		/// <summary>
		/// Модификаторы игрового режима
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="strEventArg"></param>
		protected virtual void OnGameModeChangeEvent(object sender, StrEventArg strEventArg) {
		}
		#endregion
	}
}
