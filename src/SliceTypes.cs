/// <summary>
/// The edge shape of one side of a piece: flat, or a tab (male) or hole (female) of shape A or B.
/// </summary>
public enum SliceType
{
	Edge,
	FemaleA,
	MaleA,
	FemaleB,
	MaleB
}

/// <summary>
/// The detail of the slice meshes; larger puzzles use fewer vertices.
/// </summary>
public enum SliceLOD
{
	High,
	Medium,
	Low
}

/// <summary>
/// The side of a piece a slice forms, in SliceManager's rotation order (0, 90, 180, 270 degrees).
/// </summary>
public enum SlicePosition
{
	Bottom,
	Right,
	Top,
	Left
}
