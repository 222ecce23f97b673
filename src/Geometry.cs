using System;
using System.Collections.Generic;
using UnityEngine;

public static class Geometry {

  /// <summary>
  /// Even-odd test on the XZ plane: counts crossings of a ray from p toward +x. zone holds the
  /// border and the obstacle polylines, so a point inside an obstacle crosses twice and reads as
  /// outside. Edges come only from consecutive points, so each polyline must repeat its first point
  /// to be closed. An empty zone gives false.
  /// </summary>
  public static bool InsideShape(Vector3 p, List<List<Vector3>> zone, bool debug = false) {
    List<List<Vector3>> polylines = zone;
    Vector3 horPoint = new Vector3(100000000, 0, p.z);

    int cptIntersections = 0;

    // boucle sur les différentes polylines de zone (comprend la polyline de bordure ainsi que les polylines d'obstacle)
    for (int j = 0; j < polylines.Count; j++) {
      // pour chaque polyline on parcourt les points, à la recherche d'une intersection, c'est a dire, la ligne entre deux points croise le rayon horizontal issue du point
      for (int i = 0; i < polylines[j].Count - 1; i++) {
        // Only read by the debug branch below.
        bool test = Intersects(p, horPoint, polylines[j][i], polylines[j][i + 1]);

        // si il y a une intersection avec le rayon horizontale issue du point.x on incrémente le nb d'intersection
        if (HorizRightIntersects(p, polylines[j][i], polylines[j][i + 1], false)) {
          if (debug && p == new Vector3(175, 0, 58)) {
            Vector3 inte = GetIntersectionVector3(p, horPoint, polylines[j][i], polylines[j][i + 1]);
            GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            go.transform.position = inte + Vector3.up * 60;
          }
          cptIntersections++;

          // sinon, si debug on vérifie pourquoi ça intersect pas
        } else if (debug && test) {
          HorizRightIntersects(p, polylines[j][i], polylines[j][i + 1], debug);
        }
      }
    }

    // if the number of intersection is odd, the point is inside the zone
    return cptIntersections % 2 != 0;
  }

  /// <summary>
  /// Intersects the whole line, not only the forward ray: d may be negative and give a point behind
  /// rayOrigin. Only an exactly zero dot product counts as parallel.
  /// </summary>
  public static Vector3? GetRayPlaneIntersectionPoint(Vector3 planePoint,
                                                      Vector3 planeNormal,
                                                      Vector3 rayOrigin,
                                                      Vector3 rayDirection) {
    // Normalised so that d is a distance along the ray in world units.
    rayDirection = rayDirection.normalized;

    if (Vector3.Dot(planeNormal, rayDirection) == 0f) {
      // line parallel to plane or the plane contains the line
      return null;

    } else {
      float d = (Vector3.Dot(planeNormal, planePoint) - Vector3.Dot(planeNormal, rayOrigin)) / Vector3.Dot(planeNormal, rayDirection);
      return rayOrigin + rayDirection * d;
    }

  }

  /// <summary>
  /// Strict bounds, so a point on an edge is outside. t is the larger z and b the smaller.
  /// </summary>
  public static bool InsideAABB(Vector3 p, float l, float r, float t, float b) {
    return p.x > l && p.x < r && p.z > b && p.z < t;
  }

  /// <summary>
  /// Segment IJ against segment AB, on the XZ plane only (signs of the y of cross products). The
  /// &lt;= 0 tests count touching as intersecting.
  /// </summary>
  public static bool Intersects(Vector3 I, Vector3 J, Vector3 A, Vector3 B) {
    Vector3 IJ = J - I;
    Vector3 AB = B - A;
    Vector3 IA = I - A;
    Vector3 JA = J - A;
    Vector3 IB = I - B;

    Vector3 upVec = new Vector3(0, 1, 0);

    // A lies exactly on line IJ. Shift it 0.001 in z so the side test below gets a nonzero sign.
    if (Vector3.Cross(IJ.normalized, (-IA).normalized).magnitude == 0) {
      AB = B - (A + new Vector3(0, 0, 0.001f));
      IA = I - (A + new Vector3(0, 0, 0.001f));
      JA = J - (A + new Vector3(0, 0, 0.001f));
    }

    if (Vector3.Cross(IJ.normalized, (-IB).normalized).magnitude == 0) {
      AB = B + new Vector3(0, 0, 0.001f) - A;
      IB = I - (B + new Vector3(0, 0, 0.001f));
    }

    return Vector3.Dot(Vector3.Cross(IJ, -IA), upVec) * Vector3.Dot(Vector3.Cross(IJ, -IB), upVec) <= 0 &&
           Vector3.Dot(Vector3.Cross(AB, IA), upVec) * Vector3.Dot(Vector3.Cross(AB, JA), upVec) <= 0;
  }

  /// <summary>
  /// The z range is half-open (min &lt; p.z &lt;= max). A vertex shared by two edges then counts
  /// once, and horizontal edges never count. Example: edges z 0..5 and 5..10 with p.z = 5: only the
  /// first counts.
  /// </summary>
  public static bool HorizRightIntersects(Vector3 p, Vector3 a, Vector3 b, bool debug = false) {
    float minaz = Mathf.Min(a.z, b.z);
    float maxaz = Mathf.Max(a.z, b.z);
    if (minaz < p.z && maxaz >= p.z) {
      float minabx = Mathf.Min(a.x, b.x);
      float maxabx = Mathf.Max(a.x, b.x);

      // The edge lies wholly right of p, so the ray must cross it.
      if (minabx > p.x) {
        if (debug) Debug.LogError("minabx > p.x : " + minabx + " > " + p.x);
        return true;
      }

      if (maxabx <= p.x) {
        if (debug) Debug.LogError("maxabx <= p.x : " + maxabx + " <= " + p.x);
        return false;
      }

      if (debug) Debug.LogError("!(maxabx <= p.x) : !(" + maxabx + " <= " + p.x + ")");
      // vérifie la position de p par rapport à la ligne
      if (a.z > b.z) {
        if (debug) Debug.LogError("a / b inversion");
        Vector3 temp = a;
        a = b;
        b = temp;
      }
      // a is now the lower end, so the sign gives the side. a=(0,0,0), b=(0,0,10), p=(-1,0,5):
      // cross y = 10 > 0, and p is left of the edge.
      return Vector3.Dot(Vector3.Cross(p - a, b - a), new Vector3(0, 1, 0)) > 0;

    } else if (debug) Debug.LogError(
          "(minabz < p.z) && (maxabz >= p.z) is false, minabz = " + minaz + ",  maxabz = " + maxaz + ", p.z = " + p.z);
    return false;
  }

  /// <summary>
  /// Intersection of lines AB and CD in XZ, returned as a point of CD (y interpolated along CD).
  /// Parallel lines (den 0) return C.
  /// </summary>
  public static Vector3 GetIntersectionVector3(Vector3 A, Vector3 B, Vector3 C, Vector3 D) {

    Vector3 AB = new Vector3(B.x - A.x, 0f, B.z - A.z);
    Vector3 CD = new Vector3(D.x - C.x, 0f, D.z - C.z);
    float val = 0;
    float den = (AB.x * CD.z) - (AB.z * CD.x);
    if (den != 0) {
      val = ((AB.x * A.z) - (AB.x * C.z) - (AB.z * A.x) + (AB.z * C.x)) / den;
    }
    return C + val * CD;
  }

  /// <summary>
  /// Indices are inclusive. Both ends are always kept. Distances are measured in XZ.
  /// </summary>
  public static List<Vector3> DouglasPeucker(List<Vector3> points, int startIndex, int lastIndex, float epsilon) {
    float maxDist = 0;
    int index = startIndex;

    for (int i = index + 1; i < lastIndex; i++) {
      float dist = PointLineDistance(points[i], points[startIndex], points[lastIndex]);

      if (dist > maxDist) {
        index = i;
        maxDist = dist;
      }
    }

    // Strictly greater: a point exactly epsilon away is dropped.
    if (maxDist > epsilon) {
      // Recursively call DouglasPeucker on both halfs

      List<Vector3> l1 = DouglasPeucker(points, startIndex, index, epsilon);
      List<Vector3> l2 = DouglasPeucker(points, index, lastIndex, epsilon);

      List<Vector3> finalList = new List<Vector3>();
      // The last point of l1 is the split point, which is l2's first, so it is skipped here to
      // avoid a duplicate.
      for (int i = 0; i < l1.Count - 1; i++) {
        finalList.Add(l1[i]);
      }
      for (int i = 0; i < l2.Count; i++) {
        finalList.Add(l2[i]);
      }

      return finalList;
    }

    return new List<Vector3>() { points[startIndex], points[lastIndex] };
  }

  /// <summary>
  /// Refines level by level, adding the farthest point of each gap until maxPtsNb is reached. That
  /// can happen partway through a level. When no reduction is needed, the same list instance comes
  /// back.
  /// </summary>
  public static List<Vector3> DouglasPeuckerMaxCnt_old(List<Vector3> points, int maxPtsNb) {
    if (points.Count <= maxPtsNb) {
      return points;
    }

    List<int> indices = new List<int>() { 0, points.Count - 1 };
    List<int> newIndices = new List<int>();
    uint ptsNb = 2;
    int lvl = -1;

    while (ptsNb < maxPtsNb) {
      lvl++;
      // go down the hierarchy
      for (int i = 0; i < indices.Count - 1; i++) {
        int id = GetMaxSqrDistancePointIdxOpt(points, indices[i], indices[i + 1]);

        if (id != -1) {
          newIndices.Add(id);
          ptsNb++;
        }
        if (ptsNb >= maxPtsNb) {
          break;
        }
      }

      // Appending new indices (high precsion) to initial indices (low precision)
      indices.AddRange(newIndices);
      // Keeps indices sorted
      indices.Sort();
      // The sort keeps each pair of neighbours in indices a gap to split on the next level.
      newIndices.Clear();

    }

    List<Vector3> pointsReduced = new List<Vector3>(indices.Count);
    for (int i = 0; i < indices.Count; i++) {
      pointsReduced.Add(points[indices[i]]);
    }

    return pointsReduced;
  }

  /// <summary>
  /// Distance to the infinite line through start and end, not to the segment, in XZ. It falls back
  /// to point distance when they coincide.
  /// </summary>
  public static float PointLineDistance(Vector3 point, Vector3 start, Vector3 end) {
    if (start == end) {
      return Mathf.Sqrt(Mathf.Pow(point.x - start.x, 2) + Mathf.Pow(point.z - start.z, 2));
    }

    float numerator = Mathf.Abs((end.x - start.x) * (start.z - point.z) - (start.x - point.x) * (end.z - start.z));

    float denominator = Mathf.Sqrt((end.x - start.x) * (end.x - start.x) +
                                   (end.z - start.z) * (end.z - start.z));

    return numerator / denominator;
  }

  /// <summary>
  /// Returns -1 when there is no interior point. dist is |AB| times the true distance. Ranking
  /// still holds because |AB| is fixed for the call. When A and B coincide (a closed loop), dist is
  /// the squared distance to A.
  /// </summary>
  public static int GetMaxSqrDistancePointIdxOpt(List<Vector3> points, int startIndex, int endIndex) {
    if (endIndex - startIndex <= 1) {
      return -1;
    }

    // Find the point with the maximum distance from line between start and end
    Vector3 A = points[startIndex];
    Vector3 B = points[endIndex];

    float Ba_x = B.x - A.x;
    float Ba_z = B.z - A.z;
    float OldMaxDist = 0f;
    int maxDistIndex = -1;

    for (int i = startIndex + 1; i < endIndex; i++) {
      //                  ||(cross product)AB x AC||                          (A-C)x(C-B)
      //| AC_perp | = | ---------------------- | = | --------------------------------------- | = | (A-C)×B - (A-C)×C | = | A×B-C×A-C×B | 
      //                         |AB|                       |AB|                                            |AB|
      float dist;

      // Need to check to avoid div by 0
      if (A.x == B.x && A.z == B.z) {
        Vector2 temp = new Vector2(points[i].x - A.x, points[i].z - A.z);
        dist = Vector2.Dot(temp, temp);
      } else {
        dist = Mathf.Abs(Ba_x * (A.z - points[i].z) - ((A.x - points[i].x) * Ba_z));
      }

      // distance to square : less operations to compute
      if (dist >= OldMaxDist) {
        // >= makes ties go to the later index.
        maxDistIndex = i;
        OldMaxDist = dist;
      }
    }

    return maxDistIndex;
  }

  public static Vector3[] GetCentroidAndMaxRadius(List<Vector3> pts) {
    return GetCentroidAndMaxRadius(pts.ToArray());
  }

  /// <summary>
  /// The centroid is the centre of the bounding box, not the mean point. res[1] is half the box
  /// diagonal on all three axes. Example: (0,0,0),(4,0,2) gives centroid (2,0,1) and radius √5 ≈
  /// 2.24.
  /// </summary>
  public static Vector3[] GetCentroidAndMaxRadius(Vector3[] pts) {
    // le centroide sera positionner en fonction des mins/max des displayPoints
    // positionner un objet au centroïde
    Vector3 centroid = Vector3.zero;
    float minX = float.MaxValue;
    float maxX = float.MinValue;
    float minY = float.MaxValue;
    float maxY = float.MinValue;
    float minZ = float.MaxValue;
    float maxZ = float.MinValue;

    for (int i = 0; i < pts.Length; i++) {
      minX = Mathf.Min(minX, pts[i].x);
      maxX = Mathf.Max(maxX, pts[i].x);
      minY = Mathf.Min(minY, pts[i].y);
      maxY = Mathf.Max(maxY, pts[i].y);
      minZ = Mathf.Min(minZ, pts[i].z);
      maxZ = Mathf.Max(maxZ, pts[i].z);
    }

    centroid = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, ((minZ + maxZ) / 2));

    Vector3[] res = new Vector3[2] { centroid, new Vector3() };

    float magn = (new Vector3(maxX, maxY, maxZ) - centroid).magnitude;

    res[1] = Vector3.one * magn;
    return res;
  }
}
