/*
 * Moves a boss between two points and ends the level when something collides with it. Set starts a
 * coroutine that interpolates the position every physics step. On a collision the time scale is
 * reset, the music stops, a death sound plays, an explosion appears where the boss was, and the
 * level is told it failed.
 */
using System.Collections;
using UnityEngine;

public class Boss : MonoBehaviour {
    Coroutine moveCoroutine;

    public void Set(Vector2 from, Vector2 to, float speed) {
        StartCoroutine(Move(from,to,speed));
    }

    private IEnumerator Move(Vector2 from, Vector2 to, float speed) {
        if (speed == 0 || from == to) {
            transform.position = from;
            yield break;
        }
        float realTime = 0;
        // Travel time is distance over speed, multiplied by the current time scale: 10 units at
        // speed 5 with time scale 1 takes 2 seconds.
        float needTime = ((to - from).magnitude / speed) * Time.timeScale;
        WaitForFixedUpdate fix = new WaitForFixedUpdate();
        while (realTime < needTime) {
            transform.position = Vector3.Lerp(from, to, realTime / needTime);
            // Advanced by scaled frame time after each fixed-update wait, so the pace follows the
            // game's time scale.
            realTime += Time.deltaTime;
            yield return fix;
        }
    }
    private void OnCollisionEnter2D(Collision2D other) {
        // Restores normal speed first so the explosion and the failure sequence do not run slowed
        // or sped up.
        GameSetting.timeScale = GameSetting.defaultScale;
        Singleton<AudioController>.Instance.Stop(true);
        Singleton<AudioController>.Instance.Play(AudioController.AudioType.Siwang, false);
        var bz = GameObject.Instantiate(Singleton<Level>.Instance.modelData.baozhaModel);
        Destroy(bz, 1);
        // One unit toward negative z so the explosion is drawn in front of the boss.
        bz.transform.position = transform.position - Vector3.forward;
        gameObject.SetActive(false);
        Singleton<Level>.Instance.Fail();
    }
}
