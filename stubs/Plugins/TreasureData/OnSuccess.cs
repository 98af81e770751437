// Stands in for the Treasure Data SDK's success callback (the rest of the SDK is vendored in src).
public delegate void OnSuccess();
