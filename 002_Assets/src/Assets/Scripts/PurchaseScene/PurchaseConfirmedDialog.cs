/*
 * Shows the dialog's controls once, at Start, according to the shared GameSettings._isPurchase
 * flag. When a purchase needs confirming, the yes and no buttons and the buy message appear and OK
 * is hidden; otherwise only the OK button shows.
 */
using UnityEngine;

/// <summary>
/// All four fields must be assigned in the inspector, since Start calls SetActive on each one.
/// </summary>
public class PurchaseConfirmedDialog : MonoBehaviour {

    //　ボタン
    [SerializeField] GameObject _yesButton;

    // いいえのボタン
    [SerializeField] GameObject _noButton;

    // OKボタン
    [SerializeField] GameObject _okButton;

    // 購入するメッセージ
    [SerializeField] GameObject _buyMessage;

    // Use this for initialization
    void Start () {

        // 購入確認ならば購入確認ボタンを表示
        if (GameSettings._isPurchase) {

            // ボタン
            _yesButton.SetActive(true);

            // いいえのボタン
            _noButton.SetActive(true);

            // 購入するメッセージ
            _buyMessage.SetActive(true);

            // OKボタン
            _okButton.SetActive(false);

        } else {

            // ボタン
            _yesButton.SetActive(false);

            // いいえのボタン
            _noButton.SetActive(false);

            // 購入するメッセージ
            _buyMessage.SetActive(false);

            // OKボタン
            _okButton.SetActive(true);
        }
    }
}
