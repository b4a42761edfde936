using UnityEngine;

/*
 * ADV画面の操作ボタン（ログ、スキップ）をまとめたもの
 * AdvPlayerがログ表示中と選択肢表示中に表示を切り替える
 */
public class AdvConsole : MonoBehaviour
{
}
