/*
 * A plain class, not a component, whose Setup does nothing.
 */
using UnityEngine;

public class Joystick {
    public void Setup() {
    }
}
