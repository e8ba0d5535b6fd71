#!/bin/bash
# Serves an ASP.NET site folder (Global.asax/Web.config at its root, assemblies in bin/) with
# fastcgi-mono-server4 behind nginx on a loopback port.
#   ./serve-site.sh <siteFolder> <port>   start (state and logs in /tmp/serve-site/<port>/)
#   ./serve-site.sh stop [port]            stop that site, or every site this script started
set -e
base=/tmp/serve-site
if [ "$1" = stop ]; then
  for dir in $base/${2:-*}; do
    [ -d "$dir" ] || continue
    for pidfile in "$dir/nginx.pid" "$dir/fastcgi.pid"; do
      [ -f "$pidfile" ] && kill "$(cat "$pidfile")" 2>/dev/null || true
    done
    rm -rf "$dir"
  done
  exit 0
fi
site=$(cd "${1:?site folder}" && pwd); port=${2:?port}; dir=$base/$port
mkdir -p "$dir"
cat > "$dir/nginx.conf" <<CONF
pid $dir/nginx.pid;
error_log $dir/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $dir/body; fastcgi_temp_path $dir/fastcgi; proxy_temp_path $dir/proxy;
  uwsgi_temp_path $dir/uwsgi; scgi_temp_path $dir/scgi;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$port;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$dir/fastcgi.sock;
    }
  }
}
CONF
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$dir/fastcgi.sock" \
  > "$dir/fastcgi.log" 2>&1 &
echo $! > "$dir/fastcgi.pid"
for i in $(seq 50); do [ -S "$dir/fastcgi.sock" ] && break; sleep 0.2; done
chmod 666 "$dir/fastcgi.sock" 2>/dev/null || true
nginx -c "$dir/nginx.conf"
echo "serving $site on http://127.0.0.1:$port/ (logs in $dir)"
