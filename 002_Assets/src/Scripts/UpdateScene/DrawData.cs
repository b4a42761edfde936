/*
 * Holds the card page content as four parallel arrays that DrawControl reads at the same page
 * index: display name, description text, rarity value and a Resources path to the character
 * sprite. Entry i in every array belongs to the same page, so all four must keep the same length,
 * and DrawControl's last page index must equal that length minus one.
 */
using UnityEngine;

public class DrawData : MonoBehaviour
{
	public string[] _NameList = {
		"サーバル",
	"トラ",
	"ライオン",
	"トキ",
	"カラカル",
	"アゴヒゲアザラシ",
	"フェネック",
	"アードウルフ",
	"クジャク",
	"キタキツネ",
	};
	public string[] _InfoList = {
		"ネコ目ネコ科ネコ属、サーバルだよ。楽しいこと、皆を笑顔にすることが大好き！　フレンズ探しも頑張っちゃうんだから！",
	"トラの力が必要？　まあ、助けてあげるけどさ。でも群れるのは性に合わないな。あ……それ以上、ち、近づくな、ばかぁー！",
	"基本、寝てる……。寝させて。お腹減ったら、起きるよ。これでも天才女優って言われてる。……意外？",
	"ペリカン目トキ科、トキよ。歌うことが好き。歌は私にとって大切なものなの。いつか、私の歌で皆を幸せにしたいの……。",
	"はいはい、ネコ目ネコ科カラカル属、カラカルよ。ま、サーバルとの付き合いは多分一番長いから扱い方は心得てるわよ。",
	"本名はアゴヒゲアザラシっていうんだけど、アイドルっぽくないから「タマちゃん」って呼んで！　一緒に愛し、愛されよーう！",
	"生きてるだけで丸儲けってね。大丈夫、フェネックといれば安心安心♪ どんな状況でもなんとかなるなる。楽しくやろうよー。",
	"わ、私、アードウルフです……。ちょっと人見知りとか、しちゃいますが…あ、すいません、で、でも仲良くなりたいんです！",
	"キジ目キジ科、クジャクです。怪我したら、我慢しないで言ってくださいね？　私が全てを優しく包み込んで差し上げましょう。",
	"ボク……遠くから見てるよ、キミのこと。あまり、人と接したことなくて……。仲良く、してくれたら……嬉しいな。",
};
/// <summary>
/// Each value sets how many stars show, and only 1 to 5 also moves the star row.
/// </summary>
public int[] _RareList = {
		3,
	3,
	4,
	3,
	3,
	3,
	2,
	3,
	3,
	3,
};

public string[] _ResourcesList = {
		"UpdateScene/Character/prf_chara_00010",
	"UpdateScene/Character/prf_chara_00002",
	"UpdateScene/Character/prf_chara_00003",
	"UpdateScene/Character/prf_chara_00007",
	"UpdateScene/Character/prf_chara_00025",
	"UpdateScene/Character/prf_chara_00034",
	"UpdateScene/Character/prf_chara_00047",
	"UpdateScene/Character/prf_chara_00049",
	"UpdateScene/Character/prf_chara_00061",
	"UpdateScene/Character/prf_chara_00005",
	};
}
