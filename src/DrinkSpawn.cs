/*
 * Spawns a drink at this object's position when asked, and throws the current drink when RudeThrow
 * is pushed.
 */
using UnityEngine;

public class DrinkSpawn : MonoBehaviour
{
    [SerializeField]
    private GameObject DrinkToSpawn;

    bool FullDrinkAvailable;
    public GameObject FullDrinkRef;

    public int drinksCount;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The reference check is also false for a destroyed object. Clearing the reference after
        // the throw means each drink can be thrown only once.
        if (Input.GetAxis("RudeThrow") > 0 && FullDrinkRef)
        {
            var body = FullDrinkRef.AddComponent<Rigidbody>();
			FullDrinkRef.transform.parent = null;
            Vector3 kick = new Vector3(Random.Range(-1f, 1f), 1, Random.Range(-1f, 1f));
            // VelocityChange ignores mass, so the drink goes up at 5 units a second and up to 5
            // sideways on each axis. It is removed 3 seconds later.
            body.AddForce(kick * 5, ForceMode.VelocityChange);
            Destroy(FullDrinkRef, 3.0f);
            FullDrinkRef = null;
        }
    }

    public void SpawnDrink()
    {
        var newdrink = Instantiate(DrinkToSpawn) as GameObject;
        newdrink.transform.position = transform.position;

        // A new spawn replaces the reference, so an earlier drink that was not thrown can no
        // longer be thrown.
        FullDrinkRef = newdrink;

        FullDrinkAvailable = true;
        drinksCount++;
    }
}
