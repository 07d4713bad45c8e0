/*
 * Shows one currency's balance as shortened text on this object, refreshing at start and on each
 * controller balance change.
 */
using UnityEngine;

public class CurrencyBallance : MonoBehaviour {
	public int currencyIndex;
	// Use this for initialization
	void Start () {
		UpdateBalance();
		CurrencyController.onBalanceChanged += OnBalanceChanged;
	}

	void UpdateBalance() {
		gameObject.SetText(CUtils.ShortenTheNumber(CurrencyController.GetBalance(currencyIndex)));
	}
	
	void OnBalanceChanged () {
		UpdateBalance();
	}

	void OnDestroy() {
		// Unsubscribing keeps the static event from calling a destroyed component.
		CurrencyController.onBalanceChanged -= OnBalanceChanged;
	}
}
