using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Orders by x only. Equal x compares as equal.
/// </summary>
public class Vector3MinXComparer : IComparer<Vector3> {
  public int Compare(Vector3 v0, Vector3 v1) {
    return v0.x.CompareTo(v1.x);
  }
}

/// <summary>
/// Orders by z only. Equal z compares as equal.
/// </summary>
public class Vector3MinZComparer : IComparer<Vector3> {
  public int Compare(Vector3 v0, Vector3 v1) {
    return v0.z.CompareTo(v1.z);
  }
}

public class GridUtils {
  /// <summary>
  /// Returns the height of the tallest gap-free stack, counting each column from row 0. Example:
  /// column 0 holds rows 0 and 1 and column 1 is empty, so the result is 2.
  /// </summary>
  public static int GetLowestY<T>(Dictionary<(int, int), T> grid, int nbOfColumn) {
    int maxY = 0;
    int y = 0;
    for (int x = 0; x < nbOfColumn; x++) {
      while (grid.ContainsKey((x, y)))
        y++;

      if (y > maxY)
        maxY = y;
      y = 0;
    }

    return maxY;
  }

  public static void AddToGrid<T>(T item, (int, int) blockPos, ButtonSize buttonSize, ref Dictionary<(int, int), T> grid) {
    (int, int) size = ButtonSizeToTuple(buttonSize);

    for (int x = 0; x < size.Item1; x++) {
      for (int y = 0; y < size.Item2; y++) {
        // Dictionary.Add throws if a cell is already taken, so blockPos must come from a free
        // area.
        grid.Add(Utils.AddTuples(blockPos, (x, y)), item);
      }
    }
  }

  /// <summary>
  /// Width by height in cells. Any other size falls back to 2x2.
  /// </summary>
  public static (int, int) ButtonSizeToTuple(ButtonSize size) {
    switch (size) {
      case ButtonSize.small:
        return (1, 1);
      case ButtonSize.longSmall:
        return (2, 1);
      case ButtonSize.big:
        return (2, 2);
      case ButtonSize.longMedium:
        return (4, 2);
    }

    return (2, 2);
  }

  /// <summary>
  /// Returns the top-left cell. On each row only the first free x is tried; when the button does
  /// not fit there, the search goes to the next row.
  /// </summary>
  public static (int, int) ComputeBlockPos<T>(ButtonSize preferedSize, int nbOfColumn, Dictionary<(int, int), T> grid) {
    int x = 0;
    int y = 0;
    int saveY = -1;

    (int, int) sizeDisplayButton = ButtonSizeToTuple(preferedSize);
    // A button wider than the grid is placed from the first column of a free row.
    sizeDisplayButton.Item1 = Math.Min(sizeDisplayButton.Item1, nbOfColumn);

    // saveY starts at -1 so row 0 is tried before moving down.
    while (!IsThereEnoughSpace(x, y, sizeDisplayButton.Item1, sizeDisplayButton.Item2, nbOfColumn, grid)) {
      // si pas déjà check la ligne current on move à la suivante
      if (saveY == y)
        y++;

      // on move while pas de x libre sur cette ligne
      while ((x = FindFirstXFree(y, nbOfColumn, grid)) == -1) {
        y++;
      }

      saveY = y;
    }

    return (x, y);
  }

  private static int FindFirstXFree<T>(int y, int nbOfColumn, Dictionary<(int, int), T> grid) {
    int x = 0;
    for (; x < nbOfColumn; x++) {
      if (!grid.ContainsKey((x, y)))
        break;
    }

    if (x == nbOfColumn)
      return -1;

    return x;
  }

  private static bool IsThereEnoughSpace<T>(int x, int y, int spacex, int spacey, int nbOfColumn, Dictionary<(int, int), T> grid) {
    // vérifier qu'on a pas dépasser le nombre de colonne ou qu'il y ai déjà un bouton
    for (int j = 0; j < spacey; j++) {
      for (int i = 0; i < spacex; i++) {
        // Columns past the right edge count as taken. Rows are unbounded.
        if (x + i >= nbOfColumn || grid.ContainsKey((x + i, y + j)))
          return false;

      }
    }

    return true;
  }
}
