/*
 * Points a skier's skis or snowboard along the direction the character is moving. Each LateUpdate
 * measures the movement since the last frame and rounds it to a whole-degree angle. When the angle
 * changes, it rotates the gear, moves and turns the snow trail, and plays the turn sound. It also
 * sets the head's facing from that angle.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
[RequireComponent(typeof(VehicleMultiLinePath))]
[RequireComponent(typeof(PlaySound))]
public class CharacterSkier : MonoBehaviour
{
    public Character character;

    public PlaySound turnSound;
    public Transform[] skis;
    public Transform snowboard;
    public Transform snowTrail;

    Vector3 lastPosition = Vector3.zero;
    Quaternion lastRotation = Quaternion.identity;
    float lastDirection = 0f;

    void Start()
    {
        // At least one kind of gear is required; otherwise the component disables itself.
        if (skis.Length == 0 && !snowboard)
        {
            Debug.Log("This character is missing references to its skis or snowboard!", gameObject);
            enabled = false;
            return;
        }
    }

    void LateUpdate()
    {
        // The "if" is here, because TrailRenderer would bug out when rotation is changed while not moving
        if (transform.position != lastPosition)
        {
            float angle = MiniatureTools.MathVector.ToAngle(transform.position - lastPosition);
            // Rounding to whole degrees stops tiny jitter from counting as a turn and replaying
            // the sound.
            angle = Mathf.Round(angle);

            lastPosition = transform.position;

            if (angle != lastDirection)
            {
                RotateGear(angle);

                turnSound.Play();

                lastDirection = angle;
            }
        }

        // Angles more than 90 degrees to either side leave the head unflipped; all other angles
        // flip it.
        if (Mathf.Abs(lastDirection) > 90f)
        {
            character.head.flipX = false;
        }
        else
        {
            character.head.flipX = true;
        }


        // While skiing uncontrollably, the last heading is reapplied every frame so the gear holds
        // it.
        if (character.customAnimationName == "SkiingUncontrollably")
        {
            RotateSkis(lastRotation);
        }
    }

    void RotateGear(float direction)
    {
        // The gear sits 90 degrees off the travel angle and the trail 45 degrees off. For example,
        // direction 0 puts the gear at 90 and the trail at 45.
        Quaternion newRotation = Quaternion.AngleAxis(direction + 90, Vector3.forward);

        RotateSkis(newRotation);
        
        lastRotation = newRotation;

        if (snowTrail != null)
        {
            if (skis.Length > 0)
            {
                // The trail sits midway between points 0.15 above each ski, so a non-empty skis
                // array needs at least two entries.
                snowTrail.position = (skis[0].TransformPoint(0, 0.15f, 0f) + skis[1].TransformPoint(0, 0.15f, 0f)) * 0.5f;
            }
            else if(snowboard != null)
            {
                snowTrail.position = snowboard.TransformPoint(0, 0.2f, 0);
            }
            snowTrail.rotation = Quaternion.AngleAxis(direction + 45, Vector3.forward);
        }
    }

    void RotateSkis(Quaternion rot)
    {
        if (skis.Length > 0)
        {
            skis[0].rotation = rot;
            skis[1].rotation = rot;
        }
        else if (snowboard != null)
        {
            snowboard.rotation = rot;
        }
    }

    void Reset()
    {
        if (character == null)
        {
            character = GetComponent<Character>();
        }

        if (turnSound == null)
        {
            turnSound = GetComponent<PlaySound>();
            turnSound.sound = new Sound("Cut", true);
            turnSound.volume = 0.2f;
            turnSound.playIn3D = true;
            turnSound.isInteraction = false;
        }
    }
}
