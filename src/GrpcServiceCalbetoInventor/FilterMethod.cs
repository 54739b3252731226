/*
 * Lists the comparison kinds a filter can use, keeping the protobuf names through OriginalName;
 * Contains is value 0, the default for an unset proto3 enum field.
 */
using pbr = global::Google.Protobuf.Reflection;

namespace GrpcServiceCalbetoInventor {

  public enum FilterMethod {
    [pbr::OriginalName("Contains")] Contains = 0,
    [pbr::OriginalName("StartsWith")] StartsWith = 1,
    [pbr::OriginalName("EndsWith")] EndsWith = 2,
    [pbr::OriginalName("Equals")] Equals = 3,
    [pbr::OriginalName("NotEquals")] NotEquals = 4,
    [pbr::OriginalName("LessThan")] LessThan = 5,
    [pbr::OriginalName("LessThanOrEqual")] LessThanOrEqual = 6,
    [pbr::OriginalName("GreaterThan")] GreaterThan = 7,
    [pbr::OriginalName("GreaterThanOrEqual")] GreaterThanOrEqual = 8,
  }
}
