/*
 * Sets the mouth sprite from the unicorn's happiness percentage, once at start and again whenever
 * PickExpression is called. Each expression pairs a sprite with a minimum happiness.
 */
using Assets.Scripts.Unicorn;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Home
{
    public class ExpressionPicker : MonoBehaviour
    {
        [Serializable]
        public class Expression
        {
            [SerializeField] private Sprite _sprite;
            [SerializeField] private float _happiness;

            public Sprite Sprite
            {
                get { return _sprite; }
            }

            public float Happiness
            {
                get { return _happiness; }
            }
        }


        [SerializeField] private UnicornStatus _unicorn;
        [SerializeField] private SpriteRenderer _mouth;
        [SerializeField] private List<Expression> _expressions;



        // Use this for initialization
        void Start()
        {
            PickExpression();
        }

        public void PickExpression()
        {
            float percentage = _unicorn.Stats.Happiness.Percent();
            // Every expression whose threshold is met overwrites the sprite, so the last match in
            // list order wins. With thresholds listed as 0, 40 and 80 and a percentage of 50, the
            // 40 entry is shown. If nothing matches, the sprite is left as it was.
            foreach (Expression expression in _expressions)
            {
                if (percentage >= expression.Happiness)
                {
                    _mouth.sprite = expression.Sprite;
                }
            }
        }
    }
}
