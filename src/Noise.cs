/*
 * Gives a smooth random value in roughly -1..1. Each Update moves a random start point diagonally
 * through Perlin noise by speed times frame time.
 */
using System;
using UnityEngine;
internal class Noise {
	private Vector2 seed;
	private float speed;
	

	public Noise (float speed) {
		seed = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value);
		this.speed = speed;
	}
	public float Update () {
		seed += Vector2.one * speed * Time.deltaTime;
		return Mathf.PerlinNoise(seed.x, seed.y) * 2 - 1;
		}
}
