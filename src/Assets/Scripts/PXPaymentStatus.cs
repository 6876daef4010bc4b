/*
 * Plain class holding one integer status, zero by default, through a read-write property.
 */
using UnityEngine;

public class PXPaymentStatus {

	private int _status =  0;

	public int Status
	{
		get
		{
			return _status;
		}
		set
		{
			_status = value;
		}
	}

}
