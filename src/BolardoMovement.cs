/*
 * Moves the object back and forth along the straight segment between the init and end transforms
 * at a constant speed, but only while the game is in the Game state, and spins the spikes
 * transform every frame. Start works out the segment vector and the one-way travel time, and
 * SetInfoVector does the same after it moves the endpoints. Update advances a timer against that
 * travel time and turns around at each end. OnEnable resumes from the object's current position by
 * turning its distance from init into elapsed time. SetInfoVector and GetInfoVector store the
 * segment as a Vector3 holding an axis flag, the init coordinate and the end coordinate.
 */
using UnityEngine;

public class BolardoMovement : Parseable
{
    public float speed;
    public float rotateSpeed;
    public Transform init;
    public Transform end;
    public Transform spikes;
    private float _distance;
    private float _time;
    private float _currentTime;
    private Vector3 _vector;
    private Vector3 _initPosition;
    private bool _going = true;
    // Start is called before the first frame update
    void Start()
    {
        _distance = (init.position - end.position).magnitude;
        // One-way travel time; e.g. a 6-unit segment at speed 2 takes 3 seconds.
        _time = _distance / speed;
        _vector = end.position - init.position;
    }


    private void OnEnable()
    {
        _initPosition = transform.position;
        // Turns the distance already covered from init into elapsed time on the outgoing leg; e.g.
        // 1.5 units along a 6-unit, 3-second leg gives 0.75 s. InverseLerp clamps to 0..1, so a
        // point past either end maps to that end.
        _currentTime = _time * Mathf.InverseLerp(0, (end.position - init.position).magnitude,
                                (init.position - _initPosition).magnitude);
        _distance = 0;
        _going = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance.GetState() != State.Game)
            return;

        spikes.Rotate(0, 0, Time.deltaTime * rotateSpeed);
        _currentTime += Time.deltaTime;
        if (_going)
        {
            // Fraction of the leg done; the return leg uses the same fraction mirrored with 1 -
            // val.
            var val = _currentTime / _time;
            if (val >= 1)
            {
                // Snaps exactly onto the endpoint so a large deltaTime does not overshoot, then
                // restarts the timer for the return leg.
                transform.position = end.position;
                _going = false;
                _currentTime = 0;
            }
            else
                transform.position = init.position + _vector * val;
        }
        else
        {
            var val = (_currentTime) / (_time);
            if (val >= 1)
            {
                transform.position = init.position;
                _going = true;
                _currentTime = 0;
            }
            else
                transform.position = init.position + _vector * (1 - val);
        }
    }

    public override void SetInfoVector(Vector3 infoVector)
    {
        // Zeroing the local position makes vec start at zero, so only one axis of each endpoint is
        // set and the other stays 0.
        transform.localPosition = new Vector3(0, 0, 0);
        var vec = transform.localPosition;
        // A positive x flag means the segment is horizontal, with y and z as the init and end x
        // coordinates; otherwise they are y coordinates.
        if (infoVector.x > 0)
        {
            vec.x = infoVector.y;
            init.localPosition = vec;
            vec.x = infoVector.z;
            end.localPosition = vec;
        }
        else
        {
            vec.y = infoVector.y;
            init.localPosition = vec;
            vec.y = infoVector.z;
            end.localPosition = vec;
        }

        // Update reads these values, so they are rebuilt here after the endpoints move.
        _distance = (init.position - end.position).magnitude;
        _time = _distance / speed;
        _vector = end.position - init.position;
    }

    public override Vector3 GetInfoVector()
    {
        float type = 0;
        float init = 0;
        float end = 0;
        // The axis is whichever world delta is larger; a tie gives -1, the vertical case.
        // Coordinates are read as local positions, matching how SetInfoVector writes them.
        type = Mathf.Abs(this.end.position.x - this.init.position.x) > Mathf.Abs(this.end.position.y - this.init.position.y) ? 1 : -1;
        if (type > 0)
        {
            init = this.init.localPosition.x;
            end = this.end.localPosition.x;
        }
        else
        {
            init = this.init.localPosition.y;
            end = this.end.localPosition.y;
        }
        return new Vector3(type, init, end);
    }
}
