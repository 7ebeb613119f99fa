/// <summary>
/// Fills a PreviewStarterAssetBundle for one monster. The constructor looks up the monster's
/// collects record and, from that record, its preview settings. CreatePreviewStarter must run
/// before any setter, because every setter writes into the new object. If the id has no record,
/// neither the resource path nor any camera setter writes anything; a record without preview
/// settings still gets its path. Start angle 20 and the shader flag are always set. The path
/// repeats the mesh name as both folder and file: mesh m gives RESOURCE_PATH_MOB + m +
/// RESOURCE_PATH_SLASH + m. Field of view and full size both take view_size.
/// </summary>
public class MobBookPreviewStarterBuilder : IPreviewStarterAssetBundleBuilder
{
    private PreviewStarterAssetBundle m_preview_starter;
    private MonsterCollectsElement    m_mob_book_element;
    private PreviewSettingElement     m_preview_element;

    public MobBookPreviewStarterBuilder( int monster_id )
    {
        var global_resources = GlobalResources.GLOBAL_RESOURCES;
        var monster_collects_data = global_resources.monsterCollectsData;

        m_mob_book_element = monster_collects_data.find(monster_id);
        if( m_mob_book_element != null )
        {
            m_preview_element = m_mob_book_element.GetPreviewElement();
        }
    }

    public void CreatePreviewStarter()
    {
        m_preview_starter = new PreviewStarterAssetBundle();
    }

    public void SetResourcePath()
    {
        string mesh_name = null;

        if( m_mob_book_element != null )
        {
            mesh_name = m_mob_book_element.mesh_name;

            m_preview_starter.resource_path = GameConstants.RESOURCE_PATH_MOB + mesh_name + GameConstants.RESOURCE_PATH_SLASH + mesh_name;
        }
    }

    public void SetStartAngle()
    {
        m_preview_starter.start_angle = 20;
    }
    
    public void SetPerspectiveFlag()
    {
        if( m_preview_element != null )
        {
            m_preview_starter.is_orthographic = m_preview_element.is_orthographic;
        }
    }

    public void SetViewSize()
    {
        if( m_preview_element != null )
        {
            var view_size = m_preview_element.view_size;
            
            m_preview_starter.field_of_view = view_size;
            m_preview_starter.full_size     = view_size;
        }
    }

    public void SetCameraPosition()
    {
        if( m_preview_element != null )
        {
            m_preview_starter.camera_position = m_preview_element.camera_position;
        }
    }
    
    public void SetCameraRotation()
    {
        if( m_preview_element != null )
        {
            m_preview_starter.camera_rotation = m_preview_element.camera_rotation;
        }
    }

    public void SetPreviewShaderFlag()
    {
        m_preview_starter.change_preview_shader = true;
    }

    public PreviewStarterAssetBundle GetPreviewStarter()
    {
        return m_preview_starter;
    }
}
