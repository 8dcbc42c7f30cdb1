/*
 * Two quality levels; Mobile takes value 0 and Standard value 1.
 */
using UnityEngine;
namespace AmplifyColor {
  public enum Quality {
    Mobile,
    Standard
  }
}
