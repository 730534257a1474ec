/*
 * Player state copied to and from saves, with defaults of 100 sanity, index -1, date DAY-0 and
 * graph test.
 */
using UnityEngine;

namespace Framework 
{
    public class Player : Character
    {
       public string graphNode ;
       public int Sanity = 100;
        public int DialogIndex = -1; // 当前对话索引
        public string GameDate = "DAY-0"; // 游戏日期
        
        
        public string GraphName = "test";
        public Player(string name) : base(name)
        {
          
        }
    }
}
