/*
 * A shared tuning asset created from the asset menu. TetrisPiece reads the two fall velocities,
 * the sideways step distance and the height below which a piece counts as lost.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.TetrisTower
{
    [CreateAssetMenu(menuName = "Tetris Tower/Tetris Piece Settings")]
    public class TetrisPieceSettings : ScriptableObject
    {
        public Vector2 NormalFallSpeed;
        public Vector2 FastFallSpeed;
        public float MovementDistance;
        public float CollisionTolerance;
        public float DestroyPositionY;
        public PhysicsMaterial2D DynamicMaterial;
        public PhysicsMaterial2D KinematicMaterial;
    }
}
