using System;
using UnityEngine;

namespace Util {
	// Smooth 3D gradient (Perlin) noise.
	public static class Noise {

		// A shuffle of 0..255 with a fixed seed, repeated twice so lookups need no wrap
		static readonly int[] perm = makePermutation();

		static int[] makePermutation() {
			int[] p = new int[512];
			for (int i = 0; i < 256; i++) p[i] = i;
			System.Random rnd = new System.Random(7);
			for (int i = 255; i > 0; i--) {
				int j = rnd.Next(i + 1), t = p[i];
				p[i] = p[j]; p[j] = t;
			}
			Array.Copy(p, 0, p, 256, 256);
			return p;
		}

		// The noise at (x, y, z), in [0, 1]
		public static float GetNoise(float x, float y, float z) {
			float fx = MathF.Floor(x), fy = MathF.Floor(y), fz = MathF.Floor(z);
			int X = (int)fx & 255, Y = (int)fy & 255, Z = (int)fz & 255;
			x -= fx; y -= fy; z -= fz;
			float u = fade(x), v = fade(y), w = fade(z);
			int A = perm[X] + Y, AA = perm[A] + Z, AB = perm[A + 1] + Z;
			int B = perm[X + 1] + Y, BA = perm[B] + Z, BB = perm[B + 1] + Z;
			float n = lerp(w, lerp(v, lerp(u, grad(perm[AA], x, y, z), grad(perm[BA], x - 1, y, z)),
			                          lerp(u, grad(perm[AB], x, y - 1, z), grad(perm[BB], x - 1, y - 1, z))),
			                  lerp(v, lerp(u, grad(perm[AA + 1], x, y, z - 1), grad(perm[BA + 1], x - 1, y, z - 1)),
			                          lerp(u, grad(perm[AB + 1], x, y - 1, z - 1), grad(perm[BB + 1], x - 1, y - 1, z - 1))));
			return Mathf.Clamp01((n + 1) * 0.5f);
		}

		static float fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
		static float lerp(float t, float a, float b) { return a + t * (b - a); }

		// Dot product of (x, y, z) with one of 12 edge gradients picked by hash
		static float grad(int hash, float x, float y, float z) {
			int h = hash & 15;
			float u = h < 8 ? x : y, v = h < 4 ? y : (h == 12 || h == 14) ? x : z;
			return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
		}
	}
}
