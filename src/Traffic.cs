/*
 * Keeps traffic cars around the camera by recycling them. In edit mode Update only makes sure a
 * Waypoints child exists. In play mode it parks cars that pass the removal range in a pool. About
 * once a second, SpawnCar activates a pooled or new car at a random start point in a ring around
 * the camera.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Traffic : MonoBehaviour
{
	public List<TrafficWaypoint> Waypoints = new List<TrafficWaypoint>();
	public List<TrafficWaypoint> StartPoints = new List<TrafficWaypoint>();
	public int MaxCars = 20;
	public Camera GameCamera = null;
	public GameObject[] CarPrefabs;
	public Transform WaypointsTransform = null;

	protected List<TrafficCar> CarPool = new List<TrafficCar>();
	protected List<TrafficCar> ActiveCars = new List<TrafficCar>();

	protected float spawnTimer = 0;

	protected float GenerationStartRange;
	protected float GenerationEndRange;
	protected float DegenerationRange;

	// Use this for initialization
	void Start ( )
	{
		// Ranges build on the camera's far clip plane. With a far plane of 100, cars appear
		// between 108 and 115 away and are removed beyond 125, so a new car starts inside the
		// removal range.
		GenerationStartRange = GameCamera.farClipPlane + 8;
		GenerationEndRange = GameCamera.farClipPlane + 15;
		DegenerationRange = GameCamera.farClipPlane + 25;
	}

	// Update is called once per frame
	void Update ( )
	{
		if ( !Application.isPlaying )
		{
			if ( transform.Find("Waypoints") == null )
			{
				GameObject waypointsObject = new GameObject("Waypoints");
				waypointsObject.transform.parent = transform;
				WaypointsTransform = waypointsObject.transform;
			}
		}
		else
		{
			for ( int i = 0; i < ActiveCars.Count; i++ )
			{
				TrafficCar car = ActiveCars[i];
				float distance = Vector3.Distance(car.Body.transform.position, GameCamera.transform.position);
				if ( distance > DegenerationRange )
				{
					CarPool.Add(car);
					car.gameObject.SetActive(false);
					ActiveCars.RemoveAt(i);
					// Stepping the index back keeps the loop from skipping the car that moved into
					// the removed slot.
					i--;
				}
			}

			spawnTimer += Time.deltaTime;
			// The timer is reset to zero rather than reduced by one, so any extra fraction of a
			// second is dropped.
			if ( spawnTimer > 1 )
			{
				SpawnCar();
				spawnTimer = 0;
			}
		}
	}

	private void SpawnCar ( )
	{
		if ( ActiveCars.Count < MaxCars )
		{
			List<TrafficWaypoint> possibleCarSpawns = new List<TrafficWaypoint>();
			for ( int i = 0; i < StartPoints.Count; i++ )
			{
				float distance = Vector3.Distance(StartPoints[i].transform.position, GameCamera.transform.position);
				if ( distance > GenerationStartRange && distance < GenerationEndRange )
				{
					possibleCarSpawns.Add(StartPoints[i]);
				}
			}
			Debug.Log(possibleCarSpawns.Count);
			if ( possibleCarSpawns.Count > 0 )
			{
				TrafficWaypoint start = possibleCarSpawns[Random.Range(0, possibleCarSpawns.Count)];
				GameObject go = null;
				// MaxCars limits active cars only. Pooled cars are reused in the order they were
				// parked before any prefab is instantiated.
				if ( CarPool.Count > 0 )
				{
					go = CarPool[0].gameObject;
					CarPool.RemoveAt(0);
				}
				if ( go == null )
					go = (GameObject)Instantiate(CarPrefabs[Random.Range(0, CarPrefabs.Length)]);
				go.SetActive(true);
				TrafficCar car = go.GetComponent<TrafficCar>();
				car.SetWaypoint(start);
				ActiveCars.Add(car);
			}
		}
	}
}
