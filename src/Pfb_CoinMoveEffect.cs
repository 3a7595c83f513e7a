/*
 * Animates a coin image from one UI position to another, staggered by index. Init captures both
 * RectTransform positions and starts a coroutine that waits, shows the coin at the start and runs
 * two chained DOTween moves: a 0.4 second hop to a random point near the start, then a 1.1 second
 * flight to the end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class Pfb_CoinMoveEffect : MonoBehaviour {
    public Vector3 v3_begin;
    public Vector3 v3_end;
    public Image img_coin;

    private int coinIndex;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void Init(int _index, RectTransform _rtBegin, RectTransform _rtEnd) {
        img_coin.gameObject.SetActive(false);
        v3_begin = _rtBegin.position;
        v3_end = _rtEnd.position;
        if (_rtBegin != null) {
            StartCoroutine(IE_CoinMove(_index, _rtBegin.position, _rtEnd.position));
        }
    }

    IEnumerator IE_CoinMove(int _index, Vector3 _pBegin, Vector3 _pEnd) {
        img_coin.gameObject.SetActive(false);
        // Staggers coins started together: index 3 waits 0.6 seconds, while index 0 starts at
        // once.
        yield return new WaitForSeconds(_index * 0.2f);
        img_coin.gameObject.SetActive(true);
        transform.GetComponent<RectTransform>().position = _pBegin;

        float f_random = 0.3f;
        // The first hop lands within ±0.3 world units of the start on each axis, so a start at x=5
        // gives x between 4.7 and 5.3, with z set to 0.
        float _tmpX = _pBegin.x + Random.Range(-f_random, f_random);
        float _tmpY = _pBegin.y + Random.Range(-f_random, f_random);
        Debug.Log("_tmpX " + _tmpX + " _tmpY " + _tmpY);
        Vector3 _tmpEnd = new Vector3(_tmpX, _tmpY, 0);

        transform.GetComponent<Animator>().Rebind();
        transform.GetComponent<RectTransform>().DOKill();

        transform.GetComponent<RectTransform>().DOMove(_tmpEnd, 0.4f, false).OnStepComplete(delegate () {
            transform.GetComponent<RectTransform>().DOMove(_pEnd, 1.1f, false).OnStepComplete(delegate () {

            });
        });
    }
}
