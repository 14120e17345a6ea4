using UnityEngine;

public class DropFramerate : MonoBehaviour {
    public int m_iCalls = 1000000;
	
	void Start ()
    {
	
	}
	
	/// <summary>
	/// Work per frame grows with m_iCalls; the results are thrown away each pass.
	/// </summary>
	void Update ()
    {
	    // call a sqrt and power X times. with X to high you get a framedrop!
        for ( int i = 0; i < m_iCalls; ++i)
         {
             float tmp = 0.0F;
             tmp += Mathf.Sqrt( 42.0F);
             tmp += Mathf.Pow( 10.0F, 23.0F);
         }
	}
}
