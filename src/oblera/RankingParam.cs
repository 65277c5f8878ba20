/*
 * Plain data for one ranking row. It is a class, so list lookups such as IndexOf match the same
 * object, not equal values.
 */
using UnityEngine;

namespace oblera
{
    public class RankingParam
    {
        public RankingParam(string name, int score, int node, float average, float accuracy)
        {
            Name = name;
            Score = score;
            Node = node;
            Average = average;
            Accuracy = accuracy;
        }

        /// <summary>
        /// The initializer runs before the constructor, which then overwrites Name.
        /// </summary>
        public string Name = "";
        public int Score;
        public int Node;
        public float Average;
        public float Accuracy;
    }
}
