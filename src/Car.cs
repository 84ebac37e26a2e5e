/*
 * The last Car to wake is kept in a static field that GetInstance returns.
 */
using UnityEngine;

public class Car : MonoBehaviour {
    public AudioSource whistle;
    private static Car instance;

    public static Car GetInstance() {
        return instance;
    }

    void Awake() {
        instance = this;
    }
}
