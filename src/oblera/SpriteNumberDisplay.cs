/*
 * Draws a string as a row of child sprite objects, one per character, choosing each sprite by
 * looking the character up in a dictionary built in Awake from the serialized key and sprite
 * pairs. SetNumber can force a fixed length, places characters by margin and pivot, and creates or
 * destroys children so their count matches the string. The int and float overloads format with
 * mFormat first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
    public class SpriteNumberDisplay : MonoBehaviour {

        public enum Pivot { Left, Center, Right, }

        [SerializeField]
        [Header("文字間")]
	    private float mMargin;

	    [SerializeField]
        [Header("文字数を指定する")]
	    private bool mIsForceLength;

	    [SerializeField]
        [Header("制限文字数")]
	    private int mForceLength;

	    [SerializeField]
        [Header("表示文字列")]
	    private string mNumber = "0";
	
        [SerializeField]
        [Header("ピボット")]
        private Pivot mPivot = Pivot.Center;
	
        [SerializeField]
        [Header("大きさ")]
        private float mScale = 1;

        [SerializeField]
        [Header("書式指定")]
        private string mFormat = string.Empty;

        [System.Serializable]
        public class SpriteSet
        {
            public string Key;
            public Sprite Value;
            public SpriteSet()
            {
                Key = string.Empty;
                Value = null;
            }
        }

        [SerializeField]
        [Header("文字データと対応するスプライトデータ")]
        private SpriteSet[] mSprite = new SpriteSet[10];
        private Dictionary<string, Sprite> mSpriteDictionary = new Dictionary<string, Sprite>();

	    private List<GameObject> mObject = new List<GameObject>();
    	
	    void Awake(){
            foreach (SpriteSet spriteSet in mSprite)
            {
                // Add throws on a repeated key, so the keys in mSprite must be distinct. Every
                // array element must also be set, since a null element fails when its Key is read.
                mSpriteDictionary.Add(spriteSet.Key, spriteSet.Value);
            }

            SetNumber(mNumber);
	    }
	
	    void Update () {
	    }
	
	    public void SetNumber(string num){
		    if(mIsForceLength){
			    // Example with a length of 3: "12345" becomes "123" by cutting from the end, and
			    // "7" becomes "  7" by padding on the left.
			    while(mForceLength<num.Length){
				    num = num.Remove(num.Length-1,1);
			    }
                while(mForceLength>num.Length){
				    num = " " + num;
			    }
		    }

            Vector3 offset = Vector3.zero;
		    Vector3 orgEuler = transform.eulerAngles;		

            float margin = mMargin * mScale;
            switch (mPivot)
            {
                case Pivot.Left: offset.x += margin * 0.5f;break;
                // Example with a margin of 1 and three characters: Center puts them at -1, 0 and
                // 1; Right starts at -2.5, so the last one sits at -0.5; Left starts at 0.5.
                case Pivot.Center: offset.x -= margin * (num.Length - 1) * 0.5f;break;
                case Pivot.Right: offset.x -= margin * (num.Length - 1) + margin * 0.5f;break;
            }


		    // Children are reused between calls, and any surplus ones are removed from the end.
		    while(mObject.Count>num.Length){
			    int i = mObject.Count-1;
			    Destroy(mObject[i]);
			    mObject.RemoveAt(i);
		    }
		    while(mObject.Count<num.Length){
			    GameObject tmp = new GameObject("digit");
			    tmp.transform.parent = transform;
			    tmp.AddComponent<SpriteRenderer>();
			    mObject.Add(tmp);
		    }

            int length = num.Length;

		    for(int i=0;i<length;i++){
			    // Each pass reads the first character and then strips it. A character with no key,
			    // such as a padding space, gets a null sprite and leaves a blank slot.
			    mObject[i].GetComponent<SpriteRenderer>().sprite = mSpriteDictionary.ContainsKey(num.Substring(0,1))? mSpriteDictionary[num.Substring(0,1)] : null;
			    num = num.Remove(0,1);
			    mObject[i].transform.localPosition = offset;
			    // Sets the world rotation, not the local one, to the parent's rotation captured
			    // before the loop.
			    mObject[i].transform.eulerAngles = orgEuler;
                mObject[i].transform.localScale = Vector3.one * mScale;
			    offset.x += margin;
		    }
	    }

        public void SetNumber(int num)
        {
            // An empty mFormat gives the same text as a plain ToString.
            SetNumber(num.ToString(mFormat));
        }

        public void SetNumber(float num)
        {
            SetNumber(num.ToString(mFormat));
        }
    }
}
