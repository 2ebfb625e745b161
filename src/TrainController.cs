/*
 * Plays a train passing in three stages, approach, passing and passed, each with its own clip.
 * Each stage also shakes the camera for the length of its clip, at a strength picked at random
 * from that stage's min–max range. MakeTrainKGo ignores new requests while a pass is under way, so
 * only one sequence runs at a time. The AudioSource must sit on the same object, because Start
 * fetches it there.
 */
using UnityEngine;
using System.Collections;

public class TrainController : MonoBehaviour 
{
	
	public AudioClip trainSoundApproach;
	public AudioClip trainSoundPassing;
	public AudioClip trainsoundPassed;
	
	public Vector2 approachPowerMinMax;
	public Vector2 passingPowerMinMax;
	public Vector2 passedPowerMinMax;
	
	private AudioSource m_trainMakeSound;
	
	private float m_timeKeeper;
	
	private bool trainIsRunning;
	
	void Start () 
	{
		
		trainIsRunning = false;
		
		m_trainMakeSound = GetComponent<AudioSource>();
		
		
	}
	
	void Update () 
	{
		m_timeKeeper += Time.deltaTime;
		
		
		
	}
	
	public void MakeTrainKGo()
	{
		if(!trainIsRunning)
		{
			// Restarted at each accepted train; Update adds frame time to it from then on.
			m_timeKeeper = 0.0f;
			// Stops any drink shake so the train shake takes over. It comes before the train,
			// whose first shake starts as soon as the coroutine does.
			Camera.main.GetComponent<CameraShake>().StopShake();
			StartCoroutine(PlayTrain());
		}
		
		
	}
	
	
	IEnumerator PlayTrain()
	{
		// Set when the coroutine starts and cleared only after the last clip's wait, so the whole
		// sequence counts as running.
		trainIsRunning = true;
		m_trainMakeSound.PlayOneShot(trainSoundApproach);
		// Float Random.Range picks a strength between x and y, so with x equal to y every train
		// shakes at that same strength.
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(approachPowerMinMax.x,approachPowerMinMax.y),trainSoundApproach.length);
		yield return new WaitForSeconds(trainSoundApproach.length);
		
		m_trainMakeSound.PlayOneShot(trainSoundPassing);
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(passingPowerMinMax.x,passingPowerMinMax.y),trainSoundPassing.length);
		yield return new WaitForSeconds(trainSoundPassing.length);
		
		m_trainMakeSound.PlayOneShot(trainsoundPassed);
		Camera.main.GetComponent<CameraShake>().ShakeCamera(Random.Range(passedPowerMinMax.x,passedPowerMinMax.y),trainsoundPassed.length);
		yield return new WaitForSeconds(trainsoundPassed.length);
		trainIsRunning = false;
		
		
	}
	
	
}
