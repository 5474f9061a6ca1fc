/*
 * Keeps a set of cloud sprites drifting right across a rectangle centred on this object, and moves
 * each one back into it once it leaves, so no cloud is destroyed. Start scatters StartAmount
 * clouds over horizontal bands of the area. FixedUpdate adds one more at the left edge after each
 * random delay until the list holds FinalAmount, and moves every cloud by Speed per physics step.
 * The area is recomputed from the transform before each move pass and each gizmo draw, so moving
 * the generator moves the spawn and recycle bounds with it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    public class CloudGenerator : MonoBehaviour
    {
        /// <summary>
        /// Shared look and motion for every cloud: each created cloud gets these colour, sorting
        /// and layer values and one sprite picked at random from CloudSprites, which must not be
        /// empty.
        /// </summary>
        [Serializable]
        public class CloudSettings
        {
            public Sprite[] CloudSprites;
            public Color Color;

            public float Speed;

            public int SortingOrder;
            public string SortingLayer;

            public int Layer;

            public Sprite GetRandomSprite() => CloudSprites[UnityEngine.Random.Range(0, CloudSprites.Length)];
            public SpriteRenderer CreateCloud()
            {
                var sr = new GameObject
                {
                    layer = Layer,
                    hideFlags = HideFlags.HideInHierarchy
                }.AddComponent<SpriteRenderer>();

                sr.color = Color;
                sr.sortingOrder = SortingOrder;
                sr.sortingLayerName = SortingLayer;
                sr.sprite = GetRandomSprite();

                return sr;
            }
        }

        public struct Area
        {
            public Vector3 Min;
            public Vector3 Max;

            public float GetRandomX() => UnityEngine.Random.Range(Min.x, Max.x);
            public float GetRandomY() => UnityEngine.Random.Range(Min.y, Max.y);
            public float GetRandomYAboveHalf() => UnityEngine.Random.Range(Min.y + (Max.y - Min.y) / 2, Max.y);

            public Vector2 GetRandomPosition() => new Vector2(GetRandomX(), GetRandomY());
            /// <summary>
            /// Splits the height into verticalDivisions equal bands and picks a Y inside band
            /// number index modulo the count. With Min.y -50, Max.y 50 and 4 divisions the bands
            /// are 25 high, so index 5 maps to band 1 and Y falls between -25 and 0.
            /// </summary>
            public Vector2 GetRandomPosition(int verticalDivisions, int index)
            {
                var divisionSize = (Max.y - Min.y) / verticalDivisions;
                var begin = Min.y + (divisionSize) * (index % verticalDivisions);
                var end = begin + divisionSize;

                return new Vector2(GetRandomX(), UnityEngine.Random.Range(begin, end));
            }
        }

        public int StartAmount = 10;
        public int FinalAmount = 20;

        public float SpawnTimeMin = 2;
        public float SpawnTimeMax = 5;

       public float width = 100f;
       public float height = 100f;

        public bool SpawnAboveHalf = true;

        public CloudSettings CloudsSettings;
        public Vector2 AreaTolerance;

        private Area _area;
        List<SpriteRenderer> _clouds;
        private float _spawnTimer;
        private float _nextSpawnTime;

        private void Awake()
        {
            _clouds = new List<SpriteRenderer>();
            RecalculateArea();
        }

        private void OnDrawGizmos() 
        {
            RecalculateArea();

            Gizmos.color = Color.yellow;

            Gizmos.DrawLine(_area.Min, new Vector3(_area.Max.x, _area.Min.y, _area.Min.z));
            Gizmos.DrawLine(new Vector3(_area.Max.x, _area.Min.y, _area.Min.z), _area.Max);
            Gizmos.DrawLine(_area.Max, new Vector3(_area.Min.x, _area.Max.y, _area.Max.z));
            Gizmos.DrawLine(new Vector3(_area.Min.x, _area.Max.y, _area.Max.z), _area.Min);
        }

        protected void RecalculateArea()
        {
            _area.Min = new Vector3(transform.position.x - width / 2, transform.position.y - height / 2, transform.position.z);
            _area.Max = new Vector3(transform.position.x + width / 2, transform.position.y + height / 2, transform.position.z);
        }

        protected void SpawnInitialClouds()
        {
            _nextSpawnTime = UnityEngine.Random.Range(SpawnTimeMin, SpawnTimeMax);
            for (var i = 0; i < StartAmount; i++)
            {
                var cloud = CloudsSettings.CreateCloud();
                // Cycling through four bands spreads the starting clouds evenly in height instead
                // of leaving their heights to pure chance.
                cloud.transform.position = _area.GetRandomPosition(4, i);
                _clouds.Add(cloud);
            }
        }

        private void Start() => SpawnInitialClouds();

        private void FixedUpdate()
        {
            // Only the growth phase uses the timer. Once the list reaches FinalAmount no clouds
            // are added, and if StartAmount is already at or above it none ever are.
            if (_clouds.Count < FinalAmount)
            {
                _spawnTimer += Time.deltaTime;
                if (_spawnTimer > _nextSpawnTime)
                {
                    var cloud = CloudsSettings.CreateCloud();
                    cloud.transform.position = new Vector2(_area.Min.x, _area.GetRandomY());
                    _clouds.Add(cloud);

                    _nextSpawnTime = UnityEngine.Random.Range(SpawnTimeMin, SpawnTimeMax);
                    _spawnTimer = 0;
                }
            }

            RecalculateArea();
            foreach (var c in _clouds)
            {
                c.transform.Translate(Vector2.right * CloudsSettings.Speed* Time.fixedDeltaTime);
                // A cloud is recycled once its X plus the tolerance passes the right edge, or its
                // Y plus the tolerance drops below the bottom. It keeps its object and gets a new
                // sprite and position.
                if (c.transform.position.x + AreaTolerance.x > _area.Max.x || c.transform.position.y + AreaTolerance.y < _area.Min.y)
                {
                    c.sprite = CloudsSettings.GetRandomSprite();

                    if (SpawnAboveHalf)
                        c.transform.position = new Vector2(_area.GetRandomX(), _area.GetRandomYAboveHalf());
                    else
                        c.transform.position = new Vector2(_area.Min.x, _area.GetRandomY());

                }
            }
        }

    }
}
