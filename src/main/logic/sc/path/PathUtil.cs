/*
 * Plans a route as an ordered list of path segments. The public Find chooses between two plans.
 * The cross-map plan is a single TeleportPath to the nearest enterport of the target map, or to
 * that map's born point when it has none. The same-map plan tries a direct navmesh path first;
 * failing that, it teleports to the enterport nearest the target and walks from there. FindNavPath
 * and CalculatePath do the navmesh work, and FindNearestEnterport ranks the templates that
 * FindEnterports collects for a map.
 */
using System.Collections.Generic;
using Engine.Utility;
using UnityEngine;

public class PathUtil : Singleton<PathUtil>
{
    public const int WalkableLayer = 0;

    public List<BasePath> Find( int fromMapId, Vector3 from, int toMapId, Vector3 to, float stopDistance )
    {
        // A toMapId of -1, or one equal to fromMapId, stays on the current map. The cross-map plan
        // uses only toMapId and to.
        return toMapId != -1 && toMapId != fromMapId ? Find( toMapId, to ) : Find( fromMapId, from, to, stopDistance );
    }

    /// <summary>
    /// 为目标点寻找路径
    /// 1.如果目标点可抵达，直接寻路到目标地点
    /// 2.目标点不可抵达，寻找离目标地点最近的传送点，传送至传送点，并寻路至目标地点
    /// </summary>
    private List<BasePath> Find( int mapId, Vector3 from, Vector3 to, float stopDistance )
    {
        // Comes back empty when neither a direct path nor the enterport detour works.
        List<BasePath> list = new List<BasePath>();
        NavPath navPath = FindNavPath( from, to, stopDistance );
        if( navPath != null )
        {
            list.Add( navPath );
        }
        else
        {
            EnterportTemplate enterportTemplate = FindNearestEnterport( mapId, to );
            if( enterportTemplate != null )
            {
                Vector3 enter = SceneUtil.Template2DToVector( enterportTemplate.location );
                NavMeshHit navMeshHit;
                if( NavMesh.SamplePosition( enter, out navMeshHit, 64f, 1 ) )
                {
                    // The walk starts from the enterport point snapped to the navmesh, while the
                    // TeleportPath added below keeps the raw enterport location. Both are added
                    // only when this walk succeeds, with the teleport first.
                    NavPath newNavPath = FindNavPath( navMeshHit.position, to, stopDistance );
                    if( newNavPath != null )
                    {
                        list.Add( FindTeleportPath( enter ) );
                        list.Add( newNavPath );
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 为跨地图寻找路径
    /// 1.传送至目标地点所处地图最近的传送点
    /// 2.传送点为目标地点所处地图的出生点
    /// </summary>
    private List<BasePath> Find( int toMapId, Vector3 to )
    {
        List<BasePath> list = new List<BasePath>();
        Vector3 enter = Vector3.zero;
        EnterportTemplate enterportTemplate = FindNearestEnterport( toMapId, to );
        if( enterportTemplate != null )
        {
            enter = SceneUtil.Template2DToVector( enterportTemplate.location );
        }
        else
        {
            MapTemplate mapTemplate = TemplateManager.inst.GetTemplate<MapTemplate>( toMapId );
            enter = SceneUtil.Template2DToVector( mapTemplate.born_point );
        }
        list.Add( FindTeleportPath( toMapId, enter ) );
        return list;
    }

    /// <summary>
    /// 寻路
    /// </summary>
    public NavPath FindNavPath( Vector3 from, Vector3 to, float stopDistance = NavPath.DefaultStopDistance )
    {
        NavMeshHit navMeshHit;
        // Snaps the destination to the nearest navmesh point within 64 units, and the NavPath
        // keeps the snapped point. Returns null when no point is found or no acceptable path
        // exists. The start point is passed on unsnapped.
        if( NavMesh.SamplePosition( to, out navMeshHit, 64f, 1 ) )
        {
            to = navMeshHit.position;
            NavPath path = new NavPath( to, stopDistance );
            if( CalculatePath( from, path.to, 1, path.navMeshPath ) )
            {
                return path;
            }
        }
        return null;
    }

    public TeleportPath FindTeleportPath( Vector3 to )
    {
        return new TeleportPath( to );
    }

    public TeleportPath FindTeleportPath( int mapId, Vector3 to )
    {
        return new TeleportPath( mapId, to );
    }

    public CollectPath FindCollectPath( float interval )
    {
        return new CollectPath( interval );
    }

    /// <summary>
    /// 计算路径
    /// </summary>
    public bool CalculatePath( Vector3 from, Vector3 to, int passableMask, NavMeshPath path )
    {
        // Accepts a complete path, or a partial one whose last corner ends under 16 units from to.
        // A partial path that stops 10 units short passes; one that stops 20 units short fails.
        return NavMesh.CalculatePath( from, to, passableMask, path )
        && ( path.status == NavMeshPathStatus.PathComplete || ( path.status == NavMeshPathStatus.PathPartial && path.corners.Length >= 1 && Vector3.Distance( path.corners[path.corners.Length - 1], to ) < 16 ) );
    }

    /// <summary>
    /// 获取传送门坐标
    /// </summary>
    public EnterportTemplate FindNearestEnterport( int mapId, Vector3 locate )
    {
        Dictionary<EnterportTemplate, Vector3> enterports = FindEnterports( mapId );
        List<EnterportTemplate> enterportTemplates = new List<EnterportTemplate>( enterports.Keys );
        // Sorted by ascending XZ distance from locate, so index 0 is the nearest. The result is
        // null when the map has no enterports.
        enterportTemplates.Sort( ( t1, t2 ) =>
        {
            return t1 == t2 ? 0 : SceneUtil.DistanceXZ( locate, enterports[t1] ) > SceneUtil.DistanceXZ( locate, enterports[t2] ) ? 1 : -1;
        } );
        return enterportTemplates.Count > 0 ? enterportTemplates[0] : null;
    }

    /// <summary>
    /// 获取传送门模板及其中心点
    /// </summary>
    public Dictionary<EnterportTemplate, Vector3> FindEnterports( int mapId )
    {
        Dictionary<EnterportTemplate, Vector3> dictionary = new Dictionary<EnterportTemplate, Vector3>();
        List<EnterportTemplate> list = TemplateManager.inst.GetTemplateList<EnterportTemplate>();
        foreach( EnterportTemplate current in list )
        {
            if( current.map_id == mapId )
            {
                // Keys are the template objects, and each value is the template's 2D location
                // turned into a scene position.
                dictionary.Add( current, SceneUtil.Template2DToVector( current.location ) );
            }
        }
        return dictionary;
    }
}
