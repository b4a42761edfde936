using UnityEngine;
//using AssemblyCSharp;

public class SenarioControl
	{
		/// <summary>
		/// エフェクト発動に使用
		/// </summary>
		public bool _effect;

		/// <summary>
		/// セリフデータ(文章)
		/// </summary>
		public string[] _serif;

		/// <summary>
		/// セリフ進行に順るSound名
		/// </summary>
		public string[] _voice;
	}
