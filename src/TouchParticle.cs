/*
 * Shows touch feedback only in the StageSelect000 scene. A new single touch moves a marker to the
 * finger, replays a scale tween and restarts the main particle burst. While the finger stays down,
 * a pool of cloned particle systems is restarted one after another at the finger to leave a trail.
 * With no touch, the container object stays active until every particle has stopped. EndTween sets
 * the sprite alpha to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using Cross;

/// <summary>
/// タッチ時のパーティクル
/// </summary>
public class TouchParticle : MonoBehaviour {

    private const int ParticleMax = 20;
    public Camera touchCamera;
    public GameObject activeFalse;
    public GameObject move;
    public UISprite sprite;
    public TweenScale tweenScale;
    public ParticleSystem particle;
    public ParticleSystem particleBase;
    Vector3 touchPos;
    bool touchFlag;
    bool touchDownFlag;

    List<ParticleSystem> particleList = new List<ParticleSystem>();

    float timer;
    float particleChangeTime;
    int index;

    // Use this for initialization
    void Start() {
        particleList.Clear();

        particleBase.gameObject.SetActive(true);
        particleList.Add(particleBase);
        particleBase.name = "Particle_0";

        // The interval is the lifetime divided by the pool size. For example, a 2 s lifetime gives
        // 0.1 s, so the 20 systems restarted in turn span one lifetime.
        particleChangeTime = particleBase.startLifetime / ParticleMax;
        // Starts at 1 because particleBase is already slot 0, so the pool holds ParticleMax
        // systems in total.
        for (var i = 1; i < ParticleMax; i++) {
            var obj = Instantiate<ParticleSystem>(particleBase);
            obj.name = "Particle_" + i;
            obj.transform.parent = particleBase.transform.parent;
            obj.transform.localPosition = particleBase.transform.localPosition;
            obj.transform.localScale = particleBase.transform.localScale;
            obj.transform.localEulerAngles = particleBase.transform.localEulerAngles;
            particleList.Add(obj);
        }
    }

    // Update is called once per frame
    void Update() {
        var sceneName = SceneManager.GetActiveScene().name;
        if (sceneName != "StageSelect000") {
            return;
        }

        // Both flags are cleared every frame, so they describe only this frame's input.
        touchFlag = false;
        touchDownFlag = false;

        if (Input.touchCount > 0) {
            var touch = Input.GetTouch(0);

            touchFlag = true;
            touchPos = touch.position;
            // A burst starts only on the first frame of a lone touch. Extra fingers never restart
            // it.
            if (Input.touchCount == 1 && touch.phase == TouchPhase.Began) {
                touchDownFlag = true;
            }
        }

        if (touchFlag || touchDownFlag) {
            // Converts the screen point to touchCamera world space. The z value is 0 because
            // touch.position is a Vector2.
            touchPos = touchCamera.ScreenToWorldPoint(touchPos);
        } else {
            // The container stays visible while the main particle or any pooled one is still
            // playing, and is hidden once all have finished.
            var flag = particle.isPlaying;

            var i = 0;
            var max = particleList.Count;
            for (; i < max; i++) {
                if (particleList[i] == null) {
                    continue;
                }
                if (particleList[i].isPlaying) {
                    flag = true;
                    break;
                }
            }
            activeFalse.SetActive(flag);
        }

        if (touchDownFlag) {
            move.transform.position = touchPos;
            activeFalse.SetActive(true);
            sprite.alpha = 0.75f;
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
            particle.Clear();
            particle.Play();
        }

        // The trail starts only after the main burst has run half its lifetime.
        if (touchFlag && particle.time >= particle.startLifetime / 2.0f && particleList.Count > 0) {
            timer += Time.deltaTime;
            if (timer >= particleChangeTime) {
                timer = 0.0f;
                if (particleList.Count > index) {
                    if (particleList[index] != null) {
                        particleList[index].transform.position = touchPos;
                        particleList[index].Clear();
                        particleList[index].Play();
                    }
                }
                // The index wraps around, so after slot 19 the oldest system, slot 0, is reused.
                index++;
                if (index >= particleList.Count) {
                    index = 0;
                }
            }
        }
    }

    public void EndTween() {
        sprite.alpha = 0.0f;
    }

}
