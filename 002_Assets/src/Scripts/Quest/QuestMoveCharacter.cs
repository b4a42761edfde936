/*
 * Walks a character sprite along a route of quest symbol IDs on the area map. setMove parses a
 * comma-separated ID list into _moveRoot. Update then animates the leg between the first two
 * entries and drops the first entry when the leg ends. When one entry is left, it clears the route
 * and calls showQuest for the reached symbol. moveSymbol asks QuestSelectControl for a route from
 * the current symbol and warps when it gets an empty string; warpSymbol always warps. Facing is
 * kept in the sign of localScale.x, which getTargetPosition reads to offset the drawn position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestMoveCharacter : MonoBehaviour
{
	/// <summary>
	/// Map units per second: a leg 720 units long takes 2 seconds.
	/// </summary>
	private const int MAP_MOVE_SPEED = 360;
	
	// アニメーション方向
	enum MoveCharacterAngle
	{
		MOVE_LEFT,
		MOVE_RIGHT,
	}
	
	// 選択しているポイント番号
	int _selectSymbolId;
	// アニメーション
	SkeletonAnimation _skeletonAnimation;
	// 移動時間カウンタ
	float _moveTime;
	// 1つ移動する時間
	float _lineMoveTime;
	// 移動元座標
	Vector2 _fromPosition;
	// 移動先座標
	Vector2 _toPosition;
	
	// 移動ルート保存
	List<int> _moveRoot = new List<int>();

	// クエスト画面のコントローラ
	QuestPanelControl _panelControl;

	void Awake()
	{
		// コントロールを取得
		this._skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
		// 移動ルート初期化
		this._moveRoot.Clear();
		this._moveTime =  0.0f;
		this._lineMoveTime =  0.0f;
		this._fromPosition = new Vector2(0.0f, 0.0f);
		this._toPosition = new Vector2(0.0f, 0.0f);
		// スタート地点は固定
		this._selectSymbolId = 1;
		// 画面の地球儀に合わせて、キャラクターのサイズを調整する
		this.gameObject.transform.localScale = new Vector3(0.789f, 0.789f, 1.0f);

		// Update and both warp methods call showQuest on this control, so the Panels object must
		// exist when the character wakes.
		this._panelControl = GameObject.Find("UI Root/Panels").GetComponent<QuestPanelControl>();
	}

	void Update()
	{
		// 移動ルートが設定されていない
		if (this._moveRoot.Count == 0)
		{
			// アニメーションを待機に変更
			if ("wait" != this._skeletonAnimation.AnimationName)
			{
				this._skeletonAnimation.AnimationName = "wait";
			}
		}
		// 移動処理
		else
		{
			// アニメーションを歩きに変更
			if ("advance" != this._skeletonAnimation.AnimationName)
			{
				this._skeletonAnimation.AnimationName = "advance";
			}

			// 移動時間を求める
			if (this._lineMoveTime == 0.0f)
			{
				int mapId = QuestSelectControl.selectMapId;
				int area = QuestSelectControl.selectAreaId;

				// 座標取得
				int fromX = MasterData.mstQuestSymbol[mapId][area][this._moveRoot[0]].X;
				int fromY = MasterData.mstQuestSymbol[mapId][area][this._moveRoot[0]].Y;
				int toX = MasterData.mstQuestSymbol[mapId][area][this._moveRoot[1]].X;
				int toY = MasterData.mstQuestSymbol[mapId][area][this._moveRoot[1]].Y;

				// 座標保存
				this._fromPosition = new Vector2(fromX, fromY);
				this._toPosition = new Vector2(toX, toY);

				// 座標から距離を割り出す
				int width = toX - fromX;
				int height = toY - fromY;

				// 移動時間取得
				this._moveTime = 0.0f;
				// Example: from (100,100) to (400,500) gives width 300, height 400 and a distance
				// of 500, so the leg takes 500/360 ≈ 1.39 s. A zero-length leg gets time 0 and
				// finishes on its first frame.
				this._lineMoveTime = (float)Math.Sqrt(width * width + height * height) / MAP_MOVE_SPEED;


				// 移動アニメーションの方向を指定
				if (0 < width)
				{
					//キャラクター移動方向向きを変える
					this.gameObject.transform.localScale = new Vector3(0.789f, 0.789f, 1.0f);
				}
				else
				{
					// キャラクター移動方向向きを変える
					this.gameObject.transform.localScale = new Vector3(-0.789f, 0.789f, 1.0f);
				}
			}

			// 座標計算
			int setWidth = (int)(this._toPosition.x - this._fromPosition.x);
			int setHeight = (int)(this._toPosition.y - this._fromPosition.y);
			// モデルを移動
			this._moveTime += Time.deltaTime;
			// Once the time passes the leg length, the position is pinned to the destination so it
			// does not overshoot.
			if (this._lineMoveTime < this._moveTime)
			{
				// セット
				this.gameObject.transform.localPosition = this.getTargetPosition((int)this._toPosition.x, (int)this._toPosition.y);
			}
			else
			{
				// セット
				this.gameObject.transform.localPosition = this.getTargetPosition((int)(this._fromPosition.x + (setWidth * this._moveTime / this._lineMoveTime)), (int)(this._fromPosition.y + (setHeight * this._moveTime / this._lineMoveTime)));
			}

			// 移動完了
			if (this._lineMoveTime <= this._moveTime)
			{
				// 移動したので移動後IDをセンターを合わせるためにセット
				this._selectSymbolId = this._moveRoot[1];
				// 移動したIDを削除
				this._moveRoot.RemoveAt(0);
				// 移動時間リセット
				this._moveTime = 0.0f;
				// Zero leg time makes the next frame compute the next leg.
				this._lineMoveTime = 0.0f;

				// 移動終了
				if (1 >= this._moveRoot.Count)
				{
					// 移動ルートを削除
					this._moveRoot.Clear();

					// 進行トークに最新のフラグがあった場合ストーリーを表示
					this._panelControl.showQuest(_selectSymbolId, false, false);
				}

			}
		}
	}

	// 移動(指定ポイント番号)
	public void moveSymbol(int symbolId)
	{
		// ルート検索
		string root = GameObject.Find("Objects").GetComponent<QuestSelectControl>().rootCheck(this._selectSymbolId, symbolId);
		Debug.Log(symbolId + " root => " + root );
		// An empty route string means no connected path, so the character jumps to the symbol
		// without animation.
		if (string.Empty == root)
		{
			// 目的地が直通のルートに存在しないので直接ワープさせる
			int toX = MasterData.mstQuestSymbol[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][symbolId].X;
			int toY = MasterData.mstQuestSymbol[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][symbolId].Y;
			this.gameObject.transform.localPosition = this.getTargetPosition(toX, toY);
			this._selectSymbolId = symbolId;
			// 進行トークに最新のフラグがあった場合ストーリーを表示
			this._panelControl.showQuest(_selectSymbolId, false, false);
		}
		else
		{
			// 目的地までのルートに移動する
			this.setMove(root);
		}
	}

	// 移動(指定ポイント番号)ワープ
	public void warpSymbol(int symbolId, bool onPopup = true)
	{
		// Clearing the route stops any walk in progress, so Update returns to the wait animation
		// next frame.
		this._moveRoot.Clear();
		// 直接ワープさせる
		int toX = MasterData.mstQuestSymbol[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][symbolId].X;
		int toY = MasterData.mstQuestSymbol[QuestSelectControl.selectMapId][QuestSelectControl.selectAreaId][symbolId].Y;
		this.gameObject.transform.localPosition = this.getTargetPosition(toX, toY);
		this._selectSymbolId = symbolId;
		// 進行トークに最新のフラグがあった場合ストーリーを表示
		if (onPopup)
		{
			this._panelControl.showQuest(_selectSymbolId, false, false);
		}
	}

	// 移動セット
	public void setMove(string root)
	{
		// 現在移動していたら無視する
		if (this._moveRoot.Count != 0)
		{
			return;
		}
		// 移動時間リセット
		this._lineMoveTime = 0.0f;
		// 移動ルートを削除
		this._moveRoot.Clear();

		// 文字列を切り出す
		string[] list = root.Split(',');
		// Each comma-separated piece must be an integer, or int.Parse throws.
		for (int i = 0; list.Length > i; i++)
		{
			// 移動ルートに追加
			this._moveRoot.Add(int.Parse(list[i]));
		}
	}
	
	// アニメーション方向を取得
	MoveCharacterAngle getAngle()
	{
		// 現在のアニメーション方向を取得
		if(0.0f < this.gameObject.transform.localScale.x)
		{
			return MoveCharacterAngle.MOVE_RIGHT;
		}
		return MoveCharacterAngle.MOVE_LEFT;
	}
	
	// 座標から修正座標を割り出す
	Vector2 getTargetPosition(int x, int y)
	{
		// キャラの足元がシンボルと被らないようにシンボル幅の半分ズラす
		if (getAngle() == MoveCharacterAngle.MOVE_RIGHT)
		{
			// The offset follows the current facing. Update sets the facing at the start of a leg,
			// before positions are computed.
			return new Vector2(x + 59.175f, y);
		}
		return new Vector2(x - 59.175f, y);
	}

	// キャラが動いているかどうか
	public bool isMove()
	{
		if (this._moveRoot.Count == 0)
		{
			return false;
		}

		return true;
	}
}
