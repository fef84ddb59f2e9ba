// Stand-in for Vectrosity: it renders nothing; Draw3D prints a line's points and segment alphas when they change.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
namespace Vectrosity {
	public enum LineType { Continuous, Discrete }
	public enum Joins { Fill, Weld, None }
	public class VectorLine {
		string name;
		public Vector3[] points3;
		Color color = new Color(1, 1, 1, 1);
		Color[] colors = new Color[0];
		string last;
		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins) {
			this.name = name;
			points3 = points;
		}
		public void Resize(Vector3[] points) { points3 = points; }
		public void SetColor(Color c) { color = c; colors = new Color[0]; }
		public void SetColors(Color[] c) { colors = (Color[])c.Clone(); }
		public void Draw3D() {
			StringBuilder s = new StringBuilder(name);
			for (int i = 0; i < points3.Length; i++) {
				s.AppendFormat(CultureInfo.InvariantCulture, " ({0:F3}, {1:F3})", points3[i].x, points3[i].y);
				if (i < points3.Length - 1) s.AppendFormat(CultureInfo.InvariantCulture, " a{0:F2}", (i < colors.Length ? colors[i] : color).a);
			}
			if (s.ToString() == last) return;
			last = s.ToString();
			Debug.Log(last);
		}
		/// <summary>
		/// Only nulls the reference, whereas Vectrosity also destroys the line's drawn object.
		/// </summary>
		public static void Destroy(ref VectorLine line) { line = null; }
	}
}
