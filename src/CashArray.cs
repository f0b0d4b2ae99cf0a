using UnityEngine ;

/// <summary>
/// Wraps an int array so reads are multiplied by a changeable rate and truncated, while writes
/// store raw values. For example, 3 at rate 0.5 reads 1.
/// </summary>
public class CashArray
{
	private	int[] 	data ;
	private float	rate = 1 ;
	public CashArray( int[] init )
	{
		data = init ;
	}
	
	public int this[int i]
	{
		get
		{
			return (int)(data[i]*rate) ;
		}
		set
		{
			data[i] = value ;
		}
	}
	
	public float GetRate()
	{
		return rate ;
	}
	
	public void ResetRateTo( float newRate )
	{
		rate = newRate ;
	}
	
	public void RateUp( float step )
	{
		rate += step ;
	}
}
