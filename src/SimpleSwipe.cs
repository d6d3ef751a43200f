/*
 * Measures how far the pointer moves each frame while the first mouse button is held, and exposes
 * it as dx and dy multiplied by the frame's delta time. A press starts tracking and zeroes dy; a
 * release stops tracking and zeroes both. Tracking also ends once timeLeft drops below zero.
 */
using UnityEngine;

public class SimpleSwipe : MonoBehaviour
{
    float mouseCurrX, mousePrevX;
    float mouseCurrY, mousePrevY;
    public float dx, dy;
    public bool isOn = true;
    bool tracking;
    public bool isUnscaledDeltaTime;
    float timeLeft;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Gives each press 1000 seconds of tracking before the timeout branch stops it.
            timeLeft = 1000;
            tracking = true;
            dy = 0;
            mouseCurrX = Input.mousePosition.x;
            mousePrevX = mouseCurrX;
            mouseCurrY = Input.mousePosition.y;
            mousePrevY = mouseCurrY;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isOn = false;
            tracking = false;
            dy = 0;
            dx = 0;
        }

        if (timeLeft < 0)
        {
            timeLeft = 0;
            tracking = false;
        }
        else
        {
            // Unscaled time keeps counting while Time.timeScale is 0.
            if (isUnscaledDeltaTime)
            {
                timeLeft -= Time.unscaledDeltaTime;
            }
            else
            {
                timeLeft -= Time.deltaTime;
            }
        }

        if (tracking)
        {
            mousePrevX = mouseCurrX;
            mouseCurrX = Input.mousePosition.x;
            dx = mouseCurrX - mousePrevX;
            mousePrevY = mouseCurrY;
            mouseCurrY = Input.mousePosition.y;
            dy = mouseCurrY - mousePrevY;
        }

        // Applied every frame: a 20-pixel move at a deltaTime of 0.02 gives dx 0.4. After a
        // timeout without a release, the last value is multiplied again on each following frame.
        if (isUnscaledDeltaTime)
        {
            dx *= Time.unscaledDeltaTime;
            dy *= Time.unscaledDeltaTime;
        }
        else
        {
            dx *= Time.deltaTime;
            dy *= Time.deltaTime;
        }
    }
}
