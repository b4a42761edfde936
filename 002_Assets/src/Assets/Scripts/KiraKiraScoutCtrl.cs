/*
 * Before running the gold-scout stepping, picks one animation for each named layer at random,
 * weighted by its candidates. Layers past either list's length, missing children, and empty
 * candidate lists keep their current animation.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キラキラスカウトの獲得表示
/// SetKiraScout が作った演出の層ごとに、kira_scout_param.txt の候補（アニメ名と重み）から抽選したアニメを流す。
/// 獲得物の送りはゴールドスカウトと同じ
/// </summary>
public class KiraKiraScoutCtrl : GoldScoutCtrl {

	// 演出の層（SetKiraScout が作るオブジェクト、パラメータの行の順）
	private static readonly string[] LAYER_NAMES = {
		"scout1_1", "scout1_2", "scout2", "scout3_1", "scout3_2", "scout4_1", "scout4_2", "scout5_1", "scout5_2",
	};

	public void init(int index, List<int> limitBreakList, string nextScene, List<List<ScoutParam>> scoutParamList) {
		for (int i = 0; i < LAYER_NAMES.Length && i < scoutParamList.Count; i++) {
			Transform layer = transform.FindChild(LAYER_NAMES[i]);
			if (null != layer && 0 < scoutParamList[i].Count) {
				layer.GetComponent<SkeletonAnimation>().AnimationName = selectAnimation(scoutParamList[i]);
			}
		}
		// Calls the base three-argument init, which shows the first reward.
		init(index, limitBreakList, nextScene);
	}

	// 重みで抽選
	private string selectAnimation(List<ScoutParam> scoutParams) {
		int total = 0;
		for (int i = 0; i < scoutParams.Count; i++) {
			total += scoutParams[i].weight;
		}
		// Example: weights 3 and 1 give a total of 4; Random.Range returns 0 to 3, so 0 to 2 pick
		// the first candidate and 3 picks the second.
		int value = Random.Range(0, total);
		for (int i = 0; i < scoutParams.Count; i++) {
			value -= scoutParams[i].weight;
			if (0 > value) {
				return scoutParams[i].animationName;
			}
		}
		return scoutParams[scoutParams.Count - 1].animationName;
	}
}
