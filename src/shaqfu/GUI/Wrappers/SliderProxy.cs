using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI.Wrappers {
	/**
	 * Прокси для Unity Slider. 
	 * <comment>
	 * зачем: чтобы упростить слежение за значением слайдера.
	 * 
	 * как: использовать, как обёртку над инстансом слайдера.
	 * важно: в методе Update на прокси обязательно должна 
	 * выполняться функция Update.
	 * </comment>
	 */
	public class SliderProxy {
		/// <summary>
		/// Moves an image fill toward a target value; its owner must call Update each frame.
		/// </summary>
		public Image slider;
		
		public float ChangeSpeed { set; get; }
		public float currentValue { get; private set; }
		public float targetValue { get; private set; }

		float delay = 0;

		public SliderProxy (Image slider, float changeSpeed) {
			this.slider = slider;
			this.ChangeSpeed = changeSpeed;
		}

		public void SetValueInstant(float value) {
			if(float.IsNaN(value))
				return;
			targetValue = value;
			currentValue = value;
			slider.fillAmount = currentValue;
		}

		public void SetValue (float value, float newDelay = 0) {
			if (Single.IsNaN (value))
				return;
			// Changes smaller than 0.001 are ignored and do not restart the delay.
			if (Math.Abs (targetValue - value) < 0.001)
				return;
			targetValue = value;
			delay = newDelay;
		}

		public void Update () {
			// шагаем за заданный тик
			if (delay > 0) {
				delay -= Time.deltaTime;
				return;
			}

			// Exact equality; Lerp may take many frames to get there.
			if (currentValue == targetValue)
				return;

			var speed = Time.deltaTime * ChangeSpeed;
			// Eases by a fraction of the remaining gap each frame: speed 5 at 0.02 s covers 10% of
			// it; a speed of 1 or more jumps straight to the target.
			currentValue = Mathf.Lerp (currentValue, targetValue, speed);

			slider.fillAmount = currentValue;
		}
	}
}
