/*
 * Drifts the camera slowly across a background and, at intervals, fades the background out, jumps
 * to a random spot and fades it back in. Travel polls the linger timer each frame and starts the
 * fade-out, whose callback moves the camera and starts the fade-in. Both fades restart the linger
 * timer every frame, so the linger countdown only advances while no fade is running.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraMapTraveller : MonoBehaviour
{
    public SpriteRenderer background;
    public float backgroundMaxAlpha;
    public float backgroundFadeSpeed;

    [Tooltip("The transforms of the spots where the camera will go to look at the background.")]
    public Transform[] spots;
    [Tooltip("How long the camera lingers on the spot before moving on to a new one.")]
    public float lingerTime;
    [Tooltip("How quickly the camera moves while scrolling around on a spot.")]
    public float travelSpeed;

    private Vector2 travelDirection;

    private CountdownTimer lingerTimer;

    private float BackgroundAlpha { get { return background.color.a; } set
        {
            background.color = new Color(background.color.r, background.color.g, background.color.b, value);
        } }


    private void Awake()
    {
        BackgroundAlpha = backgroundMaxAlpha;
    }

    private void Start()
    {
        StartCoroutine(Travel());
        Move();
    }

    private void Update()
    {
        transform.position += (Vector3)travelDirection * travelSpeed * Time.deltaTime;
    }

    private IEnumerator Travel()
    {
        // Start runs Travel up to its first yield before calling Move, so this timer exists before
        // either fade can restart it.
        lingerTimer = new CountdownTimer(lingerTime);
        lingerTimer.Start();

        while (true)
        {
            bool switchSpots = false;
            if (lingerTimer.Update())
            {
                switchSpots = true;
                lingerTimer.Restart();
            }

            if (switchSpots)
            {
                StartCoroutine(FadeBackgroundOut(new Action(() =>
                {
                    Move();
                    StartCoroutine(FadeBackgroundIn());
                })));
            }

            yield return null;
        }
    }

    private void Move()
    {
        var spot = spots[UnityEngine.Random.Range(0, spots.Length)].position;
        // Keeps the camera's own z so it stays at its depth in front of the background.
        transform.position = new Vector3(spot.x, spot.y, transform.position.z);

        // Each component is in [-1, 1] and the vector is not normalized, so drift speed ranges
        // from zero to about 1.41 times travelSpeed, e.g. (1, 1) has length 1.41.
        travelDirection = new Vector2(UnityEngine.Random.Range(-1f, 1), UnityEngine.Random.Range(-1f, 1));
    }

    private IEnumerator FadeBackgroundIn(Action finishAction = null)
    {
        // Lerp only approaches its target, so the loop stops within 0.005 of full alpha instead of
        // waiting for exact equality.
        float leniency = 0.005f;

        while (BackgroundAlpha < backgroundMaxAlpha - leniency)
        {
            lingerTimer.Restart();
            BackgroundAlpha = Mathf.Lerp(BackgroundAlpha, backgroundMaxAlpha, backgroundFadeSpeed * Time.deltaTime);

            yield return null;
        }

        finishAction?.Invoke();
    }

    private IEnumerator FadeBackgroundOut(Action finishAction = null)
    {
        float leniency = 0.005f;

        while (BackgroundAlpha > leniency)
        {
            lingerTimer.Restart();
            BackgroundAlpha = Mathf.Lerp(BackgroundAlpha, 0, backgroundFadeSpeed * Time.deltaTime);

            yield return null;
        }

        finishAction?.Invoke();
    }
}
