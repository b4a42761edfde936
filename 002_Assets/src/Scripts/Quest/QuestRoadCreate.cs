/*
 * Builds one road sprite between two map points as a new GameObject under the map's Objects
 * transform. It is centred at the midpoint, rotated to the segment's direction and scaled along x
 * to the segment's length. Callers own the returned object.
 */
using System;
using UnityEngine;

public class QuestRoadCreate
{
	const int ROAD_W = 12;
	const int ROAD_IMAGE_W = 8;
	const int ROAD_IMAGE_H = 8;
	const string FILE_NAME = "PartyCommon/Sort/party_popup_button_on_5";

	// 道生成
	public static GameObject create(Vector3 from, Vector3 to)
	{
		//親
		Transform baseMap = GameObject.Find("UI Root/Map/Objects").transform;
		
		// 座標求める
		Vector3 setPos = new Vector3((from.x + to.x) / 2, (from.y + to.y) / 2, (from.z + to.z) / 2);
		
		// 角度求める
		float width = to.x - from.x;
		float height = to.y - from.y;
		// Atan2(width, height) measures the angle from the +y axis, so 90 minus it is the angle
		// from +x. Example: a segment straight up gives up=0 and rotation 90°.
		double up = Math.Atan2((double)width, (double)height) * 180.0 / Math.PI;
		Vector3 setAngle = new Vector3(0.0f, 0.0f, 90.0f - (float)up);
		
        // 長さ（sprite描画fixedサイズの幅から倍率を割り出す）
		double length = Math.Sqrt(width * width + height * height);
		// Example: a length of 80 gives x scale 80/8 = 10; y scale is always 12/8 = 1.5.
		Vector3 setScale = new Vector3((float)length / ROAD_IMAGE_W, (float)ROAD_W / ROAD_IMAGE_H, 1.0f);
		
		// マップに追加
		GameObject setRoad = new GameObject("road");
		setRoad.transform.parent = baseMap;
		setRoad.layer = 5;

		//座標・角度・幅セット
		setRoad.transform.localPosition = setPos;
		// Rotation is set in world space, while position and scale are local to the map transform.
		setRoad.transform.eulerAngles = setAngle;
		setRoad.transform.localScale = setScale;
		//追加コンポーネント
		SpriteRenderer spriteRenderer = setRoad.AddComponent<SpriteRenderer>();
		
		Sprite spr = Resources.Load<Sprite>(FILE_NAME);
		//描画順_画像セット
		spriteRenderer.sprite = spr;
		spriteRenderer.sortingOrder = -4;
		
		return setRoad;
	}
}
