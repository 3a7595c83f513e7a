/*
 * Plays UI reward animations: coins flying from one RectTransform to another, or a heart moving.
 * ShowCoinMove spawns copies of pfb_coinMove under add_coinEffect, waits, clears them and passes
 * the amount to the top bar. ShowHeartMove tweens rt_heartMove with DOTween and passes the amount
 * to the top bar's diamond effect on arrival. Both effects deactivate this panel's GameObject when
 * done. StartCoroutine needs an active GameObject, so the panel must be active before ShowCoinMove
 * is called.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Text;//C#转码的命名空间
using UnityEngine.Events;//事件类型

public class Panel_Effect : MonoBehaviour 
{
	public RectTransform 							rt_heartMove;//UI满心动画
	public RectTransform 							rt_coinMove;//UI金币满横飞动画
	public Transform 								add_coinEffect;//金币UI效果域挂载点
	public GameObject 								pfb_coinMove;//金币预设件

	void Awake()
	{
		CloseAllEffect ();
	}

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// 关闭所有特效对象
	/// </summary>
	void CloseAllEffect()
	{
		// Both effect objects stay hidden until a Show method turns them on.
		rt_heartMove.transform.gameObject.SetActive (false);
		rt_coinMove.transform.gameObject.SetActive (false);
	}

	/// <summary>
	/// 金币飞效果
	/// </summary>
	/// <param name="_rtBegin">_rtBegin.</param>
	/// <param name="_rtEnd">_rtEnd.</param>
	/// <param name="_num">_num.</param>
	public void ShowCoinMove (RectTransform _rtBegin, RectTransform _rtEnd, int _num)
	{
		CloseAllEffect ();
		StartCoroutine (IE_AddCoin (_rtBegin, _rtEnd, _num));
	}

	/// <summary>
	/// 添加金币
	/// </summary>
	/// <param name="_rtBegin">_rtBegin.</param>
	/// <param name="_rtEnd">_rtEnd.</param>
	/// <param name="_num">_num.</param>
	IEnumerator IE_AddCoin (RectTransform _rtBegin, RectTransform _rtEnd, int _num)
	{
		int coinNum = 0;
		// Example: 1000 coins gives 10 sprites, 5000 gives 20, and anything above 12800 gives 25.
		if (_num <= 600)//小于600金币 只生成5个小金币
		{
			coinNum = 5;
		}
		else if (_num > 600 && _num <= 1200)//在600到1200金币时 生成10个小金币
		{
			coinNum = 10;
		}
		else if (_num > 1200 && _num <= 3000)
		{
			coinNum = 15;
		}
		else if (_num > 3000 && _num <= 12800)
		{
			coinNum = 20;
		}
		else
		{
			coinNum = 25;
		}

		for (int i = 0; i < coinNum; i++) 
		{
			GameObject coinMove = Instantiate (pfb_coinMove);
			ToolFunc.AddChild (coinMove.transform, add_coinEffect);
			coinMove.name = "Pfb_CoinMoveEffect" + i;
			coinMove.GetComponent<Pfb_CoinMoveEffect> ().Init (i, _rtBegin, _rtEnd);
		}

		// The wait grows with the number of sprites: for 10 coins it is 10 × 0.2 + 1.5 = 3.5
		// seconds. After the wait, every child of add_coinEffect is cleared.
		yield return new WaitForSeconds (coinNum * 0.2f + 1.5f);
		ToolFunc.ClearTransform (add_coinEffect);

		// The amount reaches the top bar only when it is active and enabled; otherwise it is not
		// shown.
		if (Main.instance.obj_topBar.isActiveAndEnabled)
		{
			Main.instance.obj_topBar.ShowMoneyEffect (_num);
		}

		gameObject.SetActive (false);
	}

	public void ShowHeartMove (RectTransform _rtBegin, RectTransform _rtEnd, int _num)
	{
		CloseAllEffect ();
		rt_heartMove.transform.gameObject.SetActive (true);
		rt_heartMove.transform.GetComponent<RectTransform> ().position = _rtBegin.position;
		// Stops any tween still running on the heart, so a second call restarts the move from
		// _rtBegin.
		rt_heartMove.DOKill ();
		// With a single loop, OnStepComplete fires once, when the 2-second move ends.
		rt_heartMove.transform.DOMove (_rtEnd.position, 2f).OnStepComplete(
			delegate
			{
				Debug.Log ("MoveEnd!!!");
				Main.instance.obj_topBar.ShowDiamondEffect (_num);
				rt_heartMove.transform.gameObject.SetActive (false);
				gameObject.SetActive (false);
			}
		);
	}
}
