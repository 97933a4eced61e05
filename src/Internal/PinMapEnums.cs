/*
 * Serializable enums for deembedding orientation and relay position, whose implicit values 0 and 1
 * match the public Specifications enums.
 */
namespace NationalInstruments.Semiconductor.Internal {
    using System;
    
    
    [System.SerializableAttribute()]
    public enum DeembeddingOrientationEnum {
        
        Port1TowardDUT,
        
        Port2TowardDUT,
    }
    
    [System.SerializableAttribute()]
    public enum RelayPositionValueEnum {
        
        Open,
        
        Closed,
    }
}
