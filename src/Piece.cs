/*
 * Holds the grid row and column PieceFactory assigned at creation.
 */
using UnityEngine;

public class Piece : MonoBehaviour {

	public int row;
	public int col;

}
