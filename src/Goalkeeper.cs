/*
 * A solid keeper body that walks from side to side across the goal (between -limit and +limit on
 * x), starting from where PlaySceneManager put it. The first ball it stops in a shot is sent to
 * respawn, as Barrier does.
 */
using UnityEngine;

public class Goalkeeper : MonoBehaviour
{
    [SerializeField]
    private float limit = 2.5f;

    [SerializeField]
    private float speed = 1.5f;

    private Vector3 startPosition;
    private float elapsed;
    private bool saveDetected;

    public void Reset()
    {
        // PlaySceneManager places the keeper first, then calls Reset: the walk restarts from there.
        startPosition = transform.position;
        elapsed = 0f;
        saveDetected = false;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;

        float x = Mathf.PingPong(startPosition.x + limit + elapsed * speed, 2f * limit) - limit;
        transform.position = new Vector3(x, startPosition.y, startPosition.z);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "bola" && !saveDetected)
        {
            saveDetected = true;

            Pelota pelota = collision.gameObject.GetComponent<Pelota>();
            if (pelota != null)
            {
                pelota.IniciarRespawn();
            }
        }
    }
}
