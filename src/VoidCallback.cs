/*
 * A callback without arguments or result.
 */
public delegate void VoidCallback();
