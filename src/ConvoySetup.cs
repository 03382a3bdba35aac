/*
 * Spawns a line of car prefabs along the road nearest this object. It starts about 87 or 89
 * vertices in from one end and steps four vertices per car away from that end. Party and objective
 * values set through SendMessage before Start are forwarded to each car, together with this object
 * as the destroy callback target.
 */
using System;
using UnityEngine;

public class ConvoySetup : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every convoy; each convoy's Start overwrites both counters.
    /// </summary>
    public static int maxCars = 1;
    public static int currentCars = 1;

    public GameObject[] cars;

    Road road;
    Vector3[] vertices;
    eParty party;
    public bool isObjective;

    /// <summary>
    /// Decrements the shared counter with no lower bound.
    /// </summary>
    public void Destroyed()
    {
        currentCars--;
    }

    // Use this for initialization
    public void Start()
    {
        road = RoadManager.FindRoad(transform.position);
        if (road == null)
        {
            Destroy(this);
            return;
        }
        vertices = road.GetVertices();

        if (vertices == null || vertices.Length == 0)
        {
            Destroy(this);
            return;
        }

        int vertice = 0;
        // The integer Range excludes 2, so this is a coin flip between 0 and 1.
        if (UnityEngine.Random.Range(0, 2) < 1)
            vertice = vertices.Length - 87;
        else
            vertice = 89;


        int multiplyVertice;
        // For example, with 300 vertices starting at 213, which is past the midpoint 150, the cars
        // go at 213, 209 and 205.
        if (vertice > vertices.Length / 2)
            multiplyVertice = -4;
        else
            multiplyVertice = 4;

        maxCars = cars.Length;
        currentCars = maxCars;

        for (int i = 0; i < cars.Length; i++)
        {
            GameObject car = cars[i];

            Vector3 pos;
            // On a short road the start index falls out of range (for example, 50 vertices gives
            // 89 or -37), so cars fall back to i * 4, clamped to the last vertex.
            if (vertice >= 0 && vertice < vertices.Length)
                pos = vertices[vertice];
            else
                pos = vertices[Mathf.Min(i * 4, vertices.Length - 1)];

            // Every car takes this object's rotation, not the road's direction.
            GameObject newCar = (GameObject)Instantiate(car, pos, transform.rotation);
            newCar.SendMessage("SetParty", party);
            newCar.SendMessage("SetObjective", isObjective);
            newCar.SendMessage("SetDestroyCallback", gameObject);

            vertice += multiplyVertice;
        }
    }

    public void SetObjective(bool b)
    {
        isObjective = b;
    }

    public void SetParty(eParty p)
    {
        party = p;
    }
}
