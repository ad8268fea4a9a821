using System;

using UnityEngine;
using UnityEngine.UI;

public class MessagePanelController : MonoBehaviour {
		[SerializeField]
		private Text captionText;

		[SerializeField]
		private GameObject button;

		private bool hideOnButtonPress;

		public event Action OnClosing = () => {
		};

		public event Action OnOpening = () => {
		};

		public event Action OnMainButtonPressed = () => {
		};

		public bool HideOnButtonPress {
				get {
						return hideOnButtonPress;
				}
				set {
					hideOnButtonPress = value;
				}
		}

		/// <summary>
		/// Hides the message panel.
		/// </summary>
		public void Hide() {
			gameObject.SetActive(false);
			OnClosing();
		}

		public void SetCaption(string caption) {
			if (captionText != null) {
					captionText.text = caption;
			}
		}

		/// <summary>
		/// Shows the message panel.
		/// </summary>
		public void Show() {
			button.SetActive(true);
			gameObject.SetActive(true);
			OnOpening();
		}

		/// <summary>
		/// Shows the message panel without its button.
		/// </summary>
		public void ShowWithoutButton() {
			button.SetActive(false);
			gameObject.SetActive(true);
			OnOpening();
		}

		/// <summary>
		/// Callback to be called by the || -- CLOSE -- || button.
		/// </summary>
		public void CloseButtonPressed() {
			Hide();
		}

		/// <summary>
		/// Callback to be called by the \/ -- OK -- \/ button.
		/// </summary>
		public void MainButtonPressed() {
			if (hideOnButtonPress) {
					Hide();
			}
			OnMainButtonPressed();
		}
}
