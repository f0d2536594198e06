/*
 * Attribute that holds one Type, left null when it is built without one.
 */
using System;

public class CAttributeEnumInstance : Attribute
{
    public Type InstanceType;

    public CAttributeEnumInstance ()
	{
        InstanceType = null;
	}

    public CAttributeEnumInstance(Type mType)
    {
        this.InstanceType = mType;
    }
}
