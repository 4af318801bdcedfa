/*
 * Describes a wave as a serializable list of spawn points, each holding its enemy entries plus a
 * timer, set index and completion flag that start at zero or false. Each enemy entry records its
 * name, count, money, element, class, level and lives taken.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WaveData
{
    public List<SpawnPointData> spawnPointData = new List<SpawnPointData>();

    [System.Serializable]
    public class SpawnPointData
    {
        public bool isThisListCompleted = false;
        public int numSpawnPoint;
        public List<EnemyData> enemyData = new List<EnemyData>();
        public float timer = 0.0f;
        public int currentSet = 0;

        public SpawnPointData(int numSpawnPoint)
        {
            this.numSpawnPoint = numSpawnPoint;
        }

        [System.Serializable]
        public class EnemyData
        {
            public string enemyName;
            public short num;
            public short money;
            public short currentNum = 0;
            public float timerEachWave = 0;
            public Element element;
            public short level;
            public EnemyClass enemyClass;

            /// <summary>
            /// Signed byte, so the value is limited to -128 through 127.
            /// </summary>
            public sbyte lifeToReduce;
            /// <summary>
            /// Arguments come as name, level, money, num, timer, unlike the field order; timer
            /// fills timerEachWave, and currentNum is not set here and stays zero.
            /// </summary>
            public EnemyData(string name, short level, short money, short num, float timer, Element e, EnemyClass enemyClass, sbyte lifeToReduce)
            {
                this.enemyName = name;
                this.num = num;
                this.level = level;
                this.money = money;
                this.timerEachWave = timer;
                this.element = e;
                this.enemyClass = enemyClass;
                this.lifeToReduce = lifeToReduce;
            }
        }
    }
}
