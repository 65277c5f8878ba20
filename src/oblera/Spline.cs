/*
 * Builds a natural cubic spline through a list of points, solving each coordinate independently.
 * Init computes the per-segment coefficients once. CalcPosition spreads t in 0..1 across all
 * segments and evaluates a + b·dt + c·dt² + d·dt³.
 */
using UnityEngine;

namespace oblera {
	public class Spline {
		
		private Vector3[] a, b, c, d;
		private int length;
		
		public Spline(Vector3[] position)
		{
			Init (position);
		}
		
		public void Init(Vector3[] position)
		{
			length = position.Length;
			
			Vector3[] w = new Vector3[length];
			a = new Vector3[length];
			b = new Vector3[length];
			c = new Vector3[length];
			d = new Vector3[length];
			
			for (int i = 0; i < length; i++)
			{
				a[i] = position[i];
			}
			
			// Zero curvature at both ends makes the spline natural; the interior rows of the 1,4,1
			// tridiagonal system are solved by forward elimination and then back substitution.
			c[0] = c[length - 1] = Vector3.zero;
			
			for (int i = 1; i < length - 1; i++)
			{
				c[i] = 3.0f * (a[i - 1] - 2.0f * a[i] + a[i + 1]);
			}
			
			w[0] = Vector3.zero;
			
			for (int i = 1; i < length - 1; i++)
			{
				Vector3 temp = Vector3.one * 4f - w[i - 1];
				
				c[i] = VectorDivision(c[i] - c[i - 1], temp);
				w[i] = VectorDivision(Vector3.one,temp);
			}
			
			for (int i = length - 2; i > 0; i--)
			{
				c[i] = c[i] - Vector3.Scale (c[i + 1], w[i]);
			}
			
			b[length - 1] = d[length - 1] = Vector3.zero;

			for (int i = 0; i < length - 1; i++)
			{
				d[i] = VectorDivision(c[i + 1] - c[i],Vector3.one*3);
				b[i] = a[i + 1] - a[i] - c[i] - d[i];
			}
		}
		
		public Vector3 CalcPosition(float t)
		{
			// With 5 points, t = 0.5 gives 2.0, which is segment 2 with dt 0. t = 1 gives i = 4,
			// the last point, whose b and d are zero.
			t *= length - 1;
			
			int i = Mathf.FloorToInt(t);
			
			if (i < 0)
				i = 0;
			else if (i > length - 1)
				i = length - 1;
			
			float dt = t - i;
			
			return a[i] + (b[i] + (c[i] + d[i] * dt) * dt) * dt;
		}
		
		/// <summary>
		/// Divides component by component and leaves zero wherever the divisor is zero.
		/// </summary>
		private Vector3 VectorDivision(Vector3 numer,Vector3 denom){
			
			Vector3 tempV = Vector3.zero;
			
			if (denom.x != 0) {
				tempV.x = numer.x / denom.x;
			}
			if (denom.y != 0) {
				tempV.y = numer.y / denom.y;
			}
			if (denom.z != 0) {
				tempV.z = numer.z / denom.z;
			}
			
			return tempV;
		}
	}
}
