/*
 * Runs the battle's per-frame logic. Update is the entry point: while a wave runs and no link,
 * pause or skill-pause flag is set, it advances time and points, moves characters, enemies and
 * supporters, scrolls the background, counts the enemies still alive, checks for a wave end or a
 * loss, and refreshes the character icons. The calls inside the NON skip state depend on their
 * order. MotionControl recomputes enemyFrontX and EnemyCounter recomputes RemainingEnemyCount, and
 * GoalLineDeadLine then reads both. CharaIcon turns icon slide gestures into direction changes or
 * skill use, then recolors each icon from its HP, rank and whether its cost can be paid.
 */
using UnityEngine;
using System;
using System.Linq;
using DayOfWeek = System.DayOfWeek;

public partial class BattleManager : MonoBehaviour
{
	/// <summary>
	/// Makes two passes over _characterControl. The first turns icon slides into direction flips or
	/// skill activations and snaps idle slides back to zero. The second sets each icon's progress
	/// bar, max-skill effect, point-shortage marker and grayscale shader from that frame's state.
	/// </summary>
	public void CharaIcon()
	{
		for (int i = 0; i < _characterControl.Count; i++)
		{
			// The character's own slot index keys every per-icon array (SlideObject,
			// CharacterIcon, _skillMaxEffect, KPShort). It is not the list position i.
			int index = _characterControl[i]._CharacterIndex;
			// Only characters with a positive rank that are not paralyzed react to slides.
			if (0 < _characterControl[i].Rank && _characterControl[i].getParalysis() == false)
			{
				// An upward slide past POSITIVE_CHANGE_LINE flips a backward character to forward.
				// SlideObjectAction latches so the same slide cannot also fire a skill before it
				// is released.
				if (_characterControl[i]._IsPositive == false && POSITIVE_CHANGE_LINE < SlideObject[index].transform.localPosition.y)
				{
					SlideObjectAction[index] = true;

					// 表示変更
					Vector3 b = CharacterIcon[index].transform.transform.FindChild("Exist").transform.localPosition;
					// Raises the Exist element to y 10 as the forward cue. The backward branch
					// mirrors this at -10.
					CharacterIcon[index].transform.transform.FindChild("Exist").transform.localPosition = new Vector3(b.x, 10f, b.z);
					_characterControl[i]._IsPositive = true;
					GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_49");
					Battle_rankup[index].transform.localPosition = new Vector3(Battle_rankup[index].transform.localPosition.x, -0.65625f, Battle_rankup[index].transform.localPosition.z);
				}
				else if (_characterControl[i]._IsPositive == true && SlideObject[index].transform.localPosition.y < -POSITIVE_CHANGE_LINE)
				{
					// A downward slide below -POSITIVE_CHANGE_LINE turns a forward character
					// backward, with the same latch.
					SlideObjectAction[index] = true;

					// 表示変更
					Vector3 b = CharacterIcon[index].transform.transform.FindChild("Exist").transform.localPosition;
					CharacterIcon[index].transform.transform.FindChild("Exist").transform.localPosition = new Vector3(b.x, -10f, b.z);
					_characterControl[i]._IsPositive = false;
					GameObject.Find("SoundManager").GetComponent<SoundManager>().playSE("Audio/SE/SE_49");
					Battle_rankup[index].transform.localPosition = new Vector3(Battle_rankup[index].transform.localPosition.x, -0.71875f, Battle_rankup[index].transform.localPosition.z);
				}
				else if (SlideObjectAction[index] == false && _characterControl[i]._IsPositive == true)
				{
					// A skill fires only for a forward character whose slide has not already
					// acted, once the slide passes SKILL_ON_LINE, the max effect is showing and
					// points strictly exceed the cost.
					if (SKILL_ON_LINE < SlideObject[index].transform.localPosition.y && _skillMaxEffect[index]._effectFlg && _characterControl[i]._Cost < TotalKemonoPoint)
					{
						TotalKemonoPoint -= _characterControl[i]._Cost;
						// Below MaxUpgradeLevel each use raises the cost. The step is _BaseCost *
						// mstUpGrade[Rank].Cost / 100, truncated, and SkilledCost accumulates it.
						// With base 100 and 20, the first use gives SkilledCost 20 and _Cost 40,
						// and the second gives 40 and 60.
						if (_characterControl[i].Rank < BattleManager.MaxUpgradeLevel)
						{
							_characterControl[i].SkilledCost += (int)(_characterControl[i]._BaseCost * MasterData.mstUpGrade[_characterControl[i].Rank].Cost / 100.0f);
							_characterControl[i]._Cost = (int)(_characterControl[i]._BaseCost * MasterData.mstUpGrade[_characterControl[i].Rank].Cost / 100.0f) + _characterControl[i].SkilledCost;
							CharacterIcon[index].transform.transform.FindChild("Exist_background/Cost/text").GetComponent<UILabel>().text = $"{_characterControl[i]._Cost:#,#}";
						}
						// Charge and flag are cleared before Skill runs, so the skill has to
						// recharge before it can be used again.
						_characterControl[i]._SkillCharge = 0;
						_characterControl[i]._SkillFlag = false;
						SlideObjectAction[index] = true;
						Skill(index);
					}
				}
			}

			// While a slide is off zero, this times how long its y has stayed exactly the same.
			if (SlideObject[index].transform.localPosition.y != 0)
			{
				if (SlideObjectY[index] == SlideObject[index].transform.localPosition.y)
				{
					// Adds whole milliseconds while y is unchanged. Any movement records the new y
					// and restarts the timer.
					SlideObjectTime[index] += (int)(Time.deltaTime * 1000);
				}
				else
				{
					SlideObjectY[index] = SlideObject[index].transform.localPosition.y;
					SlideObjectTime[index] = 0;
				}

				// After more than 200 ms at rest the slide snaps to 0 and the latch clears. At 16
				// ms per frame that takes 13 still frames, since 12 frames give only 192.
				if (200 < SlideObjectTime[index])
				{
					SlideObject[index].transform.localPosition = new Vector3(SlideObject[index].transform.localPosition.x, 0f, SlideObject[index].transform.localPosition.z);
					SlideObjectTime[index] = 0;
					SlideObjectAction[index] = false;
				}
			}
		}


		// Visual pass, split three ways: alive and ranked, ranked but at zero HP, and unranked.
		for (int i = 0; i < _characterControl.Count; i++)
		{
			int index = _characterControl[i]._CharacterIndex;
			if (0 < _characterControl[i].Hp && 0 < _characterControl[i].Rank)
			{
				if (_characterControl[i]._IsPositive)
				{
					// The bar mirrors _SkillCharge directly, so it only moves while the character
					// faces forward.
					CharacterIcon[index].transform.transform.FindChild("Exist/ProgressBar").GetComponent<UIProgressBar>().value = _characterControl[i]._SkillCharge;
					if (_characterControl[i]._SkillFlag)
					{
						// The max effect runs only while the skill is charged and points strictly
						// exceed the cost. In every other case it is stopped.
						if (_characterControl[i]._Cost < TotalKemonoPoint)
						{
							if (_skillMaxEffect[index]._effectFlg == false)
							{
								_skillMaxEffect[index].startEffect();
							}
						}
						else if (_skillMaxEffect[index]._effectFlg == true)
						{
							_skillMaxEffect[index].endEffect();
						}
					}
					else
					{
						if (_skillMaxEffect[index]._effectFlg == true)
						{
							_skillMaxEffect[index].endEffect();
						}
					}
				}
				else
				{
					if (_skillMaxEffect[index]._effectFlg == true)
					{
						_skillMaxEffect[index].endEffect();
					}
				}
				// Whatever the direction, a cost above the current points ends the effect, shows
				// the shortage marker and grays the icon.
				if (_characterControl[i]._Cost > TotalKemonoPoint)
				{
					if (_skillMaxEffect[index]._effectFlg == true)
					{
						_skillMaxEffect[index].endEffect();
					}
					if (KPShort[index].activeSelf == false)
					{
						NGUITools.SetActive(KPShort[index], true);
					}
					// Comparing the shader first avoids reassigning it every frame. The background
					// and character image are always switched together.
					if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Grayscale"))
					{
						CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
						CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
					}
				}
				else
				{
					if (KPShort[index].activeSelf == true)
					{
						NGUITools.SetActive(KPShort[index], false);
					}
					if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Default"))
					{
						CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
						CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
					}
				}
			}
			else if (0 >= _characterControl[i].Hp && 0 < _characterControl[i].Rank)
			{
				// A ranked character at zero HP stays gray and loses its effect.
				if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Grayscale"))
				{
					CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
					CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				if (_skillMaxEffect[index]._effectFlg == true)
				{
					_skillMaxEffect[index].endEffect();
				}
			}
			else
			{
				// Unranked slot: it is gray when it cannot be paid for or when _recallNum is 0,
				// and it never keeps charge, bar, effect or shortage marker.
				if (_characterControl[i]._Cost < TotalKemonoPoint)
				{
					if (_characterControl[i]._recallNum == 0)
					{
						if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Grayscale"))
						{
							CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
							CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
						}
					}
					else if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Default"))
					{
						CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
						CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
					}
				}
				else if (CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Grayscale"))
				{
					CharacterIcon[index].transform.transform.FindChild("Exist/Attribute/Attribute_background").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
					CharacterIcon[index].transform.transform.FindChild("Exist/Chara/image").GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
				}
				_characterControl[i]._SkillCharge = 0;
				_characterControl[i]._SkillFlag = false;
				CharacterIcon[index].transform.transform.FindChild("Exist/ProgressBar").gameObject.GetComponent<UIProgressBar>().value = 0f;
				if (_skillMaxEffect[index]._effectFlg == true)
				{
					_skillMaxEffect[index].endEffect();
				}
				if (KPShort[index].activeSelf == true)
				{
					NGUITools.SetActive(KPShort[index], false);
				}
			}
		}
	}

	/// <summary>
	/// The level-up button is grayed only below MaxKemonoLevel when points do not strictly exceed
	/// KemonoLevelUpCost. At max level it always uses the default shader.
	/// </summary>
	private void KemonoLevelButton()
	{
		// けもボタンの活性変更
		if (__kemonoLevel < BattleManager.MaxKemonoLevel)
		{
			if (KemonoLevelUpCost < TotalKemonoPoint)
			{
				kpUpButton.GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
			}
			else
			{
				if (kpUpButton.GetComponent<UI2DSprite>().shader != Shader.Find("Custom/Grayscale")) kpUpButton.GetComponent<UI2DSprite>().shader = Shader.Find("Custom/Grayscale");
			}
		}
		else
		{
			kpUpButton.GetComponent<UI2DSprite>().shader = Shader.Find("Sprites/Default");
		}
	}

	/// <summary>
	/// キャラ、敵の動作制御
	/// </summary>
	void MotionControl()
	{
		// tempX is the direction sign (+1 forward, -1 backward). temp starts at -980 and ends as
		// the largest predicted x among moving units, and scrollSpeed is that unit's frame step.
		float tempX = 1;
		float temp = -980;
		float scrollSpeed = 0;

		float[] nextPos = new float[_characterControl.Count];
		float[] enemyNextPos = new float[_enemyControl.Count];
		float[] supporterNextPos = new float[_supporterControl.Count];

		float[] moveSpeed = new float[_characterControl.Count];
		float[] enemyMoveSpeed = new float[_enemyControl.Count];
		float[] supporterMoveSpeed = new float[_supporterControl.Count];

		// enemyFrontX is reset each frame, then lowered to the leftmost enemy.
		enemyFrontX = FieldLength;

		// 次の動作位置を算出
		for (int i = 0; i < _characterControl.Count; i++)
		{
			// Only living, ranked characters compete to be the front-most unit.
			if (0 < _characterControl[i].Rank && 0 < _characterControl[i].Hp)
			{
				tempX = _characterControl[i]._IsPositive == true ? 1 : -1;
				moveSpeed[i] = tempX * _characterControl[i].getMoveSpeed() * Time.deltaTime;
				nextPos[i] = _characterControl[i].getMotionPos().x + moveSpeed[i];
				if (temp < nextPos[i])
				{
					temp = nextPos[i];
					scrollSpeed = moveSpeed[i];
				}
			}
		}

		// The bound is Wave.EnemyList.Count, so _enemyControl must hold at least that many
		// entries.
		for (int i = 0; i < Wave.EnemyList.Count; i++)
		{
			if (0 < _enemyControl[i].Hp)
			{
				enemyMoveSpeed[i] = -1 * _enemyControl[i].getMoveSpeed() * Time.deltaTime;
				enemyNextPos[i] = _enemyControl[i].getMotionPos().x + enemyMoveSpeed[i];
				enemyNextPos[i] = _enemyControl[i].getMotionPos().x + enemyMoveSpeed[i];
				// When an enemy's predicted x falls below the current minimum, its current x (not
				// the predicted one) is stored. Example: with FieldLength 3000 and an enemy at 500
				// predicted at 498, enemyFrontX becomes 500.
				if (enemyNextPos[i] < enemyFrontX) enemyFrontX = _enemyControl[i].getMotionPos().x;
			}
		}

		for (int i = 0; i < _supporterControl.Count; i++)
		{
			// Supporters count toward the front only while onStage or attack.
			if ("onStage" == SupporterAttackStatus || "attack" == SupporterAttackStatus)
			{
				tempX = _supporterControl[i]._IsPositive == true ? 1 : -1;
				supporterMoveSpeed[i] = tempX * _supporterControl[i].getMoveSpeed() * Time.deltaTime;
				supporterNextPos[i] = _supporterControl[i].getMotionPos().x + supporterMoveSpeed[i];
				if (temp < supporterNextPos[i])
				{
					temp = supporterNextPos[i];
					scrollSpeed = supporterMoveSpeed[i];
				}
			}
		}

		scrollFlg = false;
		float posigit = 0;
		// Scrolling starts once the front unit reaches x 0. If _winCound is 5 it always scrolls.
		// Otherwise it scrolls only while FieldLength - _FieldPos exceeds SCREEN_GOLL_POS. posigit
		// is the distance shifted.
		if (0 <= temp)
		{
			// フィールド終点が来ていない場合
			if (_winCound != 5)
			{
				if (SCREEN_GOLL_POS < FieldLength - _FieldPos)
				{
					scrollFlg = true;
					posigit = temp;
				}
			}
			else
			{
				scrollFlg = true;
				posigit = temp;
			}
		}
		// Every character is updated, alive or not, with the same scroll data.
		for (int i = 0; i < _characterControl.Count; i++)
		{
			// 動作位置更新、動作更新
			_characterControl[i].UpdateChara(scrollFlg, posigit, enemyFrontX);
		}
		for (int i = 0; i < _enemyControl.Count; i++)
		{
			// 動作位置更新、動作更新
			_enemyControl[i].UpdateEnemy(scrollFlg, posigit, temp, scrollSpeed);
		}

		// 背景を動かすか
		_guideVoice.checkMoveSerif(scrollFlg);
		// The near layer moves by the full offset and the distant one by half, which gives
		// parallax.
		if (scrollFlg)
		{
			// 全体
			_FieldPos -= posigit;
			NearBackground.transform.localPosition = new Vector3(_FieldPos, 0, 0);

			// 背景
			DistantBackground.transform.localPosition = new Vector3(_FieldPos * 0.5f, 0, 0);

			// 上限が見えないよう折り返し
			if (_FieldImageSize * (_FieldImageNearMoveCnt + 1) < Mathf.Abs(_FieldPos))
			{
				// Four background tiles are recycled in turn. With a tile size of 1000, once
				// |_FieldPos| passes 1000 tile 0 jumps ahead 4000 and the count becomes 1; tile 1
				// moves after 2000, and so on.
				var listkey = _FieldImageNearMoveCnt % 4;
				var pos = NearBackgroundBgList[listkey].transform.localPosition;
				NearBackgroundBgList[listkey].transform.localPosition = new Vector3(pos.x + _FieldImageSize * 4, pos.y, pos.z);
				_FieldImageNearMoveCnt++;
			}

			if (_FieldImageSize * (_FieldImageDistantMoveCnt + 1) < Mathf.Abs(_FieldPos * 0.5f))
			{
				var listkey = _FieldImageDistantMoveCnt % 4;
				var pos = DistantBackgroundBgList[listkey].transform.localPosition;
				DistantBackgroundBgList[listkey].transform.localPosition = new Vector3(pos.x + _FieldImageSize * 4, pos.y, pos.z);
				_FieldImageDistantMoveCnt++;
			}
		}

		// 大砲の敵の前にいるけものの汗エフェクト
		for (int j = 0; j < _enemyControl.Count; j++)
		{
			// Each qualifying enemy triggers the sweat effect once: x below 180, _BossStatus 0 and
			// a size above 1. _SweatFlg blocks repeats.
			if (_enemyControl[j].getMotionPos().x < 180 && 0 == _enemyControl[j]._BossStatus && 1 < Wave.EnemyList[j].Size && _enemyControl[j]._SweatFlg == false)
			{
				_enemyControl[j]._SweatFlg = true;
				effectSweat();
			}
		}

		// String-driven supporter cycle: start, then onStage or attack, then back, then end.
		switch (SupporterAttackStatus)
		{
			case "start":
				
				SupporterAttackStatus = "onStage";
				SupporterTime = 0f;
				for (int i = 0; i < _supporterControl.Count; i++)
				{
					_supporterControl[i].setAnime("advance", true, null);
					_supporterControl[i]._IsPositive = true;
				}
				break;
			case "onStage":
			case "attack":
				SupporterTime += Time.deltaTime;

				// The countdown is SupporterJoinTime minus the time elapsed, floored at 0 and
				// truncated. With 30 and 25.4 it shows 4 in red, since red starts at 5 or less.
				int CloseSec = (int)Math.Max(0, ConnectData.StartQuest.SupporterJoinTime - SupporterTime);
				SupporterSecond.GetComponent<UILabel>().text = CloseSec.ToString();
				if (5 >= CloseSec)
				{
					SupporterSecond.GetComponent<UILabel>().color = Color.red;
				}

				for (int i = 0; i < _supporterControl.Count; i++)
				{
					// 移動
					_supporterControl[i].UpdateChara(scrollFlg, posigit, enemyFrontX);
				}

				// Once the join time has passed, the countdown and balloon are hidden and every
				// supporter turns back.
				if (ConnectData.StartQuest.SupporterJoinTime < SupporterTime)
				{
					SupporterSecond.SetActive(false);
					SupporterBalloon.SetActive(false);
					SupporterAttackStatus = "back";
					for (int i = 0; i < _supporterControl.Count; i++)
					{
						Debug.Log("suppotrer back 開始");
						_supporterControl[i]._IsPositive = false;
					}
				}
				break;
			case "back":
				// back finishes only when every supporter is left of CHARACTER_INIT_X - 100. With
				// no supporters it finishes at once.
				bool backFlg = true;
				for (int i = 0; i < _supporterControl.Count; i++)
				{
					// 移動
					_supporterControl[i].UpdateChara(scrollFlg, posigit, enemyFrontX);

					if (_supporterControl[i].getMotionPos().x < CHARACTER_INIT_X - 100)
					{
						_supporterControl[i].setAnime("advance", false, null);
					}
					else
					{
						backFlg = false;
					}
				}

				if (backFlg)
				{
					SupporterAttackStatus = "end";
				}
				break;
			case "end":
				break;
			default:
				break;
		}

		// 集団配置中
		if (0 < ActuatedGroupLinkID)
		{
			// 限界経過時間が経過した場合は同時発動のすべての効果の終了
			if (ActuatedGroupLinkProgressTime < ActuatedGroupLinkLimitTime)
			{
				// The group state ticks until its limit. It is then cleared by zeroing its ID,
				// progress and limit together.
				ActuatedGroupLinkProgressTime += Time.deltaTime;
			}
			else {
				ActuatedGroupLinkID = 0;
				ActuatedGroupLinkProgressTime = 0;
				ActuatedGroupLinkLimitTime = 0;
			}
		}

		for (int i = 0; i < _enemyControl.Count; i++)
		{
			// The Big marker is hidden once an enemy passes x 120 and is never turned back on
			// here.
			if (_enemyControl[i].getMotionPos().x < 120 && NGUITools.GetActive(Big[i]))
			{
				NGUITools.SetActive(Big[i], false);
			}
		}
	}

	/// <summary>
	/// 残り敵行動不能参照用
	/// </summary>
	void EnemyCounter()
	{
		// Counts enemies with HP above 0. GoalLineDeadLine reads the result in the same frame.
		int enemyCount = 0;
		for (int i = 0; i < Wave.EnemyList.Count; i++)
		{
			if (0 < _enemyControl[i].Hp)
			{
				enemyCount++;
			}
		}
		if (RemainingEnemyCount != enemyCount)
		{
			RemainingEnemyCount = enemyCount;
		}
	}

	private void GoalLineDeadLine()
	{
		// Three independent ways to end a wave: reaching the field end, wiping out the enemy
		// force, or killing the raid boss.
		bool waveEnd = false;

		// フィールド終点到達
		if (_winCound != 5)
		{
			// Unless _winCound is 5, the wave ends when the near layer's offset passes
			// FieldLength. Within the last 200 units a voice line plays once, and leaving that
			// band re-arms it.
			if (FieldLength < Mathf.Abs(NearBackground.transform.localPosition.x))
			{
				waveEnd = true;
			}
			else if (FieldLength - 200 < Mathf.Abs(NearBackground.transform.localPosition.x))
			{
				if (goalVoiceFlg == false)
				{
					goalVoiceFlg = true;
					_guideVoice.setSerif(52, false);
				}
			}
			else
			{
				goalVoiceFlg = false;
			}
		}

		// 撃破ありの場合、敵部隊全滅
		if (_winCound != 2 && 0 == RemainingEnemyCount)
		{
			// A wiped-out enemy force ends the wave unless _winCound is 2.
			waveEnd = true;
		}

		// In a raid, the death of any enemy with the raid boss's master ID ends the wave.
		if (0 < _raidId)
		{
			for (int i = 0; i < _enemyControl.Count; i++)
			{
				if (_raidBossId == _enemyControl[i]._MstId)
				{
					if (0 >= _enemyControl[i].Hp)
					{
						waveEnd = true;
						break;
					}
				}
			}
		}

		// The IsWaveRunning guard makes the clear sequence run only once. Living characters and
		// supporters that are not already waiting are reset to wait before WaveClear starts.
		if (waveEnd && IsWaveRunning)
		{
			IsWaveRunning = false;

			// キャラを待機状態に戻す
			for (int i = 0; i < _characterControl.Count; i++)
			{
				if (0 < _characterControl[i].Rank && 0 < _characterControl[i].Hp)
				{
					_characterControl[i]._IsAttack = false;
					_characterControl[i]._AttackInterval = 0f;
					_characterControl[i]._CharaCterSpine.transform.localScale = new Vector3(1f, 1f, 1f);
					_characterControl[i].setAnime("wait", true, null);
					Debug.Log("右端到達か敵全滅" + i);
				}
			}

			for (int i = 0; i < _supporterControl.Count; i++)
			{
				if (_supporterControl[i]._skeletonAnimation.AnimationName != "wait")
				{
					_supporterControl[i]._CharaCterSpine.transform.localScale = new Vector3(1f, 1f, 1f);
					_supporterControl[i].setAnime("wait", true, null);
				}
			}

			Debug.Log("WaveClear");
			StartCoroutine(WaveClear());
		}

		// 敵の先頭が一定以下に到達時のレッドアラート表示
		if (enemyFrontX < -240)
		{
			// The alert fires only when it turns on: voice line, BGM pitch 1.1 and guide interval
			// 2. When it turns off, the pitch is restored only if enemies remain.
			if (NGUITools.GetActive(RedAlert) == false)
			{
				NGUITools.SetActive(RedAlert, true);
				_guideVoice.setSerif(50, false);
				GameObject.Find("SoundManager").GetComponent<SoundManager>().setBGMPitch(1.1f);
				ParkGuideInterval[1] = 2f;
			}
		}
		else
		{
			if (NGUITools.GetActive(RedAlert) == true)
			{
				NGUITools.SetActive(RedAlert, false);
				if (0 < RemainingEnemyCount)
				{
					GameObject.Find("SoundManager").GetComponent<SoundManager>().setBGMPitch(1f);
				}
			}
		}

		// 敵の先頭が一定以下に到達時の強制負け
		if (enemyFrontX < -600 && IsWaveRunning)
		{
			// An enemy front below -600 forces a loss, but only while the wave is still running.
			IsWaveRunning = false;
			QuestFailedStatus = "lose";
		}
	}

	/// <summary>
	/// ジャパリバス
	/// </summary>
	public void JapaliBusStart()
	{
		// Uses the first key that MstWave.Keys yields as the wave, then plays its BGM under a
		// two-digit name (3 gives "bgm03") and sets busStatus to "init".
		StartQuestData requestData = ConnectData.StartQuest;

		// ウェーブ数
		int key = 0;
		int[] keys1 = requestData.MstQuest.MstWave.Keys.ToArray();
		key = keys1[0];

		Wave = requestData.MstQuest.MstWave[key];

		int bgmid = Wave.Bgm;
		this.CurrentBGMid = bgmid;

		SoundSwitchManager.playBGM("bgm" + this.CurrentBGMid.ToString("00"), this, true);
		busStatus = "init";
	}

	void Update()
	{
		// The bus, failure and guide checks run every frame, even between waves.
		currentTime = System.DateTime.Now;
		JapaliBus();
		QuestFailed();
		ParkGuideVisible();

		// けもガイドボイス（常時）
		_guideVoice.updateParkGuideVoice();

		// ウェーブ中ではない場合は以下の更新内容を抜ける
		if (IsWaveRunning == false)
		{
			// The early exits run in a fixed order. SkillMain still runs during a link, pause or
			// skill pause, but movement and icons stop.
			return;
		}
		SkillMain();
		// ウェーブ中でけもりんくの発動中の場合は以下の更新内容を抜ける
		if (IsKemoRink)
		{
			return;
		}
		// ポーズ中の場合は以下の更新内容を抜ける
		if (IsPause)
		{
			return;
		}
		// スキルポーズ中の場合は以下の更新内容を抜ける
		if (IsPauseForSkill)
		{
			return;
		}

		// SKILL refreshes only icons and charge. NON runs the full simulation. GET_CHARA and
		// CHARME_EFFECT freeze it.
		switch (SkipStatus)
		{
			case SKIP_STATUS.GET_CHARA:
				break;
			case SKIP_STATUS.SKILL:
				CharaIcon();
				charaSkillCharge();
				break;
			case SKIP_STATUS.NON:
				// 移動、キャラクタ制御
				UpdateElapsedTime(Time.deltaTime);
				UpdateTotalKemonoPoint(Time.deltaTime);
				KemonoLevelButton();
				MotionControl();
				EnemyCounter();
				GoalLineDeadLine();

				// アイコン更新
				CharaIcon();
				charaSkillCharge();
				break;
			case SKIP_STATUS.CHARME_EFFECT:
				break;
		}

		ParkGuideVoice();
		checkEffectObjectEnd();

		// Raids call raidFinished after _limitTime. Other quests lose at the limit only when
		// _limitTime is positive, so 0 means no limit.
		if (0 < _raidId)
		{
			if (_limitTime < TotalSeconds)
			{
				raidFinished();
			}
		}
		else if (0 < _limitTime)
		{
			if (_limitTime < TotalSeconds)
			{
				// ウェーブ中フラグＯＦＦ
				IsWaveRunning = false;

				// クエスト失敗
				QuestFailedStatus = "lose";
			}
		}

		// フィールドエフェクト
		updateFieldEffect();
	}

	/// <summary>
	/// ガイドボイス
	/// </summary>
	private void ParkGuideVoice()
	{
		// レイドが240秒を超えている場合
		if (0 < _raidId)
		{
			// Raid-only voice lines, each latched once: one after 240 seconds, one when the
			// enemies' total HP falls below 10% of their total max. For example, 450 of 5000 is
			// 0.09, which fires it.
			if (240 < TotalSeconds && RaidProgressFlg240sec == false)
			{
				RaidProgressFlg240sec = true;
				_guideVoice.setSerif(48, false);
			}

			if (RaidProgressFlg10percent == false)
			{
				int maxHp = 0;
				int hp = 0;
				for (int index = 0; index < Wave.EnemyList.Count; index++)
				{
					maxHp += _enemyControl[index].MaxHp;
					hp += _enemyControl[index].Hp;
				}
				if ((float)hp / (float)maxHp < 0.1)
				{
					RaidProgressFlg10percent = true;
					_guideVoice.setSerif(49, false);
				}
			}
		}
	}
}
